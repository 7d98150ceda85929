/*
 * Tests the scheme search and its discounts against SampleSale's rows plus the rows each test
 * adds, through SchemeCalculaionLib and its ISchemeService interface. Discounts turns the answer
 * into (Mcode, SchemeNo, Discount) tuples, so a whole expected list can be compared at once, in
 * order.
 */
using System.Text.Json;
using ImsPosLibraryCore.BusinessModels.DMS_Scheme;
using ImsPosLibraryCore.Models;
using Microsoft.Extensions.Caching.Memory;
using SchemeEngine.Interface;
using Xunit;

namespace SchemeEngine.Tests
{
    [Collection("database")]
    public class SchemeSearchTests
    {
        private readonly DatabaseFixture _db;
        private readonly SchemeCalculaionLib _lib;
        private readonly ConnectingUser _user;

        public SchemeSearchTests(DatabaseFixture db)
        {
            _db = db;
            _db.Clear();
            SampleSale.Insert(_db);
            // xUnit builds a new instance for each test, so each test gets an empty cache and
            // cannot see schemes cached by an earlier one.
            _lib = new SchemeCalculaionLib(_db.ConnectionString, new MemoryCache(new MemoryCacheOptions()));
            _user = new ConnectingUser { userConnectionString = _db.ConnectionString };
        }

        private static SchemeRequest Line(string mcode, decimal qty, decimal amount = 0) =>
            new SchemeRequest { CompanyId = "D1", RetailerCode = "PA001", Mcode = mcode, Qty = qty, Amount = amount };

        private async Task<List<(string, string, decimal)>> Discounts(params SchemeRequest[] lines) =>
            (await ((ISchemeService)_lib).SearchSchemeAndCalculate(_user, lines.ToList())).result
                .Select(r => (r.Mcode, r.SchemeNo, r.Discount)).ToList();

        [Fact]
        public async Task SearchSchemeAndCalculate_gives_contract_price_and_highest_reached_slab()
        {
            _db.Insert("MENUITEM", new { MCODE = "ITEM2", DISMODE = "DISCOUNTABLE", GWEIGHT = 1m }); // sold by the piece: no weight unit

            // ITEM1 has the contract price 105 against the list price 120, so 4 units give (120 -
            // 105) × 4 = 60; ITEM2 at 25 units reaches the 20-unit slab, 25 × 3 = 75.
            Assert.Equal(new List<(string, string, decimal)> { ("ITEM1", "CP1", 60m), ("ITEM2", "S1", 75m) },
                await Discounts(Line("ITEM1", 4), Line("ITEM2", 25)));
        }

        [Fact]
        public async Task Only_reached_slabs_of_active_schemes_and_own_contract_prices_apply()
        {
            SampleSale.Scheme(_db, "S2", "ITEM3", "PERCENT", new[] { (1m, 5m) });
            SampleSale.Scheme(_db, "EXPIRED", "ITEM4", "AMOUNT", new[] { (1m, 1m) }, toDays: -1);
            SampleSale.Scheme(_db, "INACTIVE", "ITEM4", "AMOUNT", new[] { (1m, 1m) }, status: 0);
            SampleSale.Scheme(_db, "RETAILERLEVEL", "ITEM4", "AMOUNT", new[] { (1m, 1m) }, retailerLevelSchemeType: 1);
            _db.Insert("PRICE_APPROVAL", new { SCHEMENO = "CP2", RETAILERCODE = "C2", PRODUCTCODE = "ITEM5", VALIDFROM = DateTime.Today.AddDays(-1),
                VALIDTO = DateTime.Today.AddDays(30), TYPE = "PRICE", APPROVEDSELLINGRATE = 100m, isApproved = 1 });
            _db.Insert("PRICE_FORMULA_MASTER", new { MCODE = "ITEM5", TODATE = DateTime.Today.AddDays(30), DISTSELLINGPRICE = 120m });

            // Only ITEM3 gets a discount, 5 percent of the 1000 amount = 50; ITEM2's 5 units are
            // below the 10-unit slab, each ITEM4 scheme is expired, inactive or retailer-level,
            // and ITEM5's contract price belongs to customer C2, not PA001's C1.
            Assert.Equal(new List<(string, string, decimal)> { ("ITEM3", "S2", 50m) },
                await Discounts(Line("ITEM3", 10, 1000), Line("ITEM2", 5), Line("ITEM4", 5), Line("ITEM5", 5)));
        }

        [Fact]
        public async Task SchemeSearch_for_distributor_without_area_rows_finds_nothing()
        {
            _db.Insert("RMD_ACLIST", new { ACID = "PA002", customerID = "C2", COMPANYID = "D2", OutletType = "OT2" });
            _db.Insert("CHANNEL_HIERARCHY", new { TradeChannelName = "GT", TradeTypeName = "GROCERY", OutletTypeCode = "OT2", DISTRIBUTOR = "D2" });

            // Only D1 has SCHEME_AREA_DETAIL rows, so D2's retailer finds no scheme for ITEM2 even
            // though it has a channel.
            Assert.Empty(await _lib.SchemeSearch("D2", "ITEM2", 25, "PA002", 0, 0, 0, _user));
        }

        [Fact]
        public void TestScheme_answers_the_discounts_as_json()
        {
            ISchemeService service = _lib;

            string json = service.TestScheme(new FunctionRequest<List<SchemeRequest>?> { data = new List<SchemeRequest> { Line("ITEM2", 25) } });

            var line = JsonDocument.Parse(json).RootElement.GetProperty("result")[0];
            Assert.Equal(75m, line.GetProperty("Discount").GetDecimal());
            // A null request and a request without data both give this message rather than an
            // exception.
            Assert.Equal("No scheme request was given.", service.TestScheme(null!));
            Assert.Equal("No scheme request was given.", service.TestScheme(new FunctionRequest<List<SchemeRequest>?>()));
        }

        [Fact]
        public async Task SearchSchemeAndCalculate_without_user_throws()
        {
            await Assert.ThrowsAsync<ArgumentNullException>(() => _lib.SearchSchemeAndCalculate(null!, new List<SchemeRequest> { Line("ITEM2", 25) }));
        }
    }
}
