/*
 * Checks what SchemeCalculaionLib keeps in its MemoryCache: each test loads data, then removes
 * rows from PostgreSQL and expects the library to answer as before. Every test starts from cleared
 * tables holding SampleSale's rows, with its own cache and library.
 */
using ImsPosLibraryCore.BusinessModels.DMS_Scheme;
using ImsPosLibraryCore.Models;
using Microsoft.Extensions.Caching.Memory;
using SchemeEngine.Interface;
using Xunit;

namespace SchemeEngine.Tests
{
    [Collection("database")]
    public class LoadingTests
    {
        private readonly DatabaseFixture _db;
        private readonly MemoryCache _cache = new MemoryCache(new MemoryCacheOptions());
        private readonly SchemeCalculaionLib _lib;
        private readonly ConnectingUser _user;

        public LoadingTests(DatabaseFixture db)
        {
            _db = db;
            _db.Clear();
            SampleSale.Insert(_db);
            _lib = new SchemeCalculaionLib(_db.ConnectionString, _cache);
            _user = new ConnectingUser { userConnectionString = _db.ConnectionString };
        }

        private void DeleteSchemes() =>
            _db.Execute("TRUNCATE SCHEME_MASTER, SCHEME_AREA_DETAIL, SCHEME_BRAND_DETAIL, SCHEME_DISCOUNT_RANGE");

        /// <summary>
        /// ITEM2 at 25 units reaches S1's 20-unit slab of 3 a unit, so the expected discount is 25
        /// × 3 = 75.
        /// </summary>
        private async Task<IEnumerable<decimal>> Scheme1Discounts(ConnectingUser user) =>
            (await _lib.SearchSchemeAndCalculate(user, new List<SchemeRequest> {
                new SchemeRequest { CompanyId = "D1", RetailerCode = "PA001", Mcode = "ITEM2", Qty = 25 } })).result.Select(r => r.Discount);

        [Fact]
        public async Task LoadCachedOtherTable_reads_each_table_into_its_model_once()
        {
            // The asserts below expect only C1 and the 120 price back, so the account LB001 and
            // the price that ended yesterday must not be among the rows loaded.
            _db.Insert("RMD_ACLIST", new { ACID = "LB001", customerID = "C9", COMPANYID = "D1", OutletType = "OT1" });
            _db.Insert("PRICE_FORMULA_MASTER", new { MCODE = "OLD", TODATE = DateTime.Today.AddDays(-1), DISTSELLINGPRICE = 1m });
            _db.Insert("MENUITEM", new { MCODE = "ITEM2", DISMODE = "DISCOUNTABLE", Weighable = "KG", GWEIGHT = 2m });

            await _lib.LoadCachedOtherTable(_db.ConnectionString);
            _db.Clear();
            // All tables are empty by now, so these rows can only come from what the first call
            // cached.
            var (customers, companies, approvals, prices, channels, menuItems) = await _lib.LoadCachedOtherTable(_db.ConnectionString);

            Assert.Equal("C1", Assert.Single(customers).customerID);
            Assert.Equal("D1", Assert.Single(companies).COMPANYID);
            Assert.Equal(105m, Assert.Single(approvals).APPROVEDSELLINGRATE);
            Assert.Equal(120m, Assert.Single(prices).DISTSELLINGPRICE);
            Assert.Equal("OT1", Assert.Single(channels).OutletTypeCode);
            Assert.Equal("KG", Assert.Single(menuItems).Weighable);
        }

        [Fact]
        public async Task CacheSchemeData_preloads_the_schemes_that_the_search_reads()
        {
            await _lib.cacheSchemeData(_user);
            DeleteSchemes();
            var otherDatabaseUser = new ConnectingUser { userConnectionString = _db.ConnectionString.Replace("Database=", "Database=other_") };

            Assert.Equal(75m, Assert.Single(await Scheme1Discounts(_user)));
            Assert.Empty(await Scheme1Discounts(otherDatabaseUser));
        }

        [Fact]
        public async Task GetSchemeDetails_fills_the_cache()
        {
            ((ISchemeService)_lib).GetSchemeDetails(_user, new FunctionRequest<List<SchemeRequest>?>());
            // Polls every 50 ms, up to 100 times, until the cache holds 13 entries, waiting for
            // loading that may still be running after GetSchemeDetails returns.
            for (int i = 0; i < 100 && _cache.Count < 13; i++)
            {
                await Task.Delay(50);
            }
            // Deleting only once the cache is full makes the 75 below prove that the answer came
            // from the cache.
            DeleteSchemes();

            Assert.Equal(13, _cache.Count);
            Assert.Equal(75m, Assert.Single(await Scheme1Discounts(_user)));
        }
    }
}
