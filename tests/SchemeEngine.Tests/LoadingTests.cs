using Microsoft.Extensions.Caching.Memory;
using Xunit;

namespace SchemeEngine.Tests
{
    [Collection("database")]
    public class LoadingTests
    {
        private readonly DatabaseFixture _db;

        public LoadingTests(DatabaseFixture db)
        {
            _db = db;
            _db.Clear();
        }

        [Fact]
        public async Task LoadCachedOtherTable_reads_each_table_into_its_model()
        {
            _db.Insert("RMD_ACLIST", new { ACID = "PA001", customerID = "C1", COMPANYID = "D1", OutletType = "OT1" });
            _db.Insert("RMD_ACLIST", new { ACID = "LB001", customerID = "C2", COMPANYID = "D1", OutletType = "OT1" });
            _db.Insert("company", new { COMPANYID = "D1" });
            var lib = new SchemeCalculaionLib(_db.ConnectionString, new MemoryCache(new MemoryCacheOptions()));

            var (customers, companies, _, _, _, _) = await lib.LoadCachedOtherTable(_db.ConnectionString);

            Assert.Equal("C1", Assert.Single(customers).customerID);
            Assert.Equal("D1", Assert.Single(companies).COMPANYID);
        }
    }
}
