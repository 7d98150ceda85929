namespace SchemeEngine.Tests
{
    /// <summary>
    /// Distributor D1 sells to retailer PA001 (customer C1, general trade): ITEM1 at a contract
    /// price (120 less 105), ITEM2 under scheme S1, 2 a unit from 10 units and 3 from 20.
    /// </summary>
    public static class SampleSale
    {
        public static void Insert(DatabaseFixture db)
        {
            db.Insert("company", new { COMPANYID = "D1" });
            db.Insert("RMD_ACLIST", new { ACID = "PA001", customerID = "C1", COMPANYID = "D1", OutletType = "OT1" });
            db.Insert("CHANNEL_HIERARCHY", new { TradeChannelName = "GT", TradeTypeName = "GROCERY", OutletTypeCode = "OT1", DISTRIBUTOR = "D1" });
            db.Insert("PRICE_APPROVAL", new { SCHEMENO = "CP1", RETAILERCODE = "C1", PRODUCTCODE = "ITEM1", VALIDFROM = DateTime.Today.AddDays(-1),
                VALIDTO = DateTime.Today.AddDays(30), TYPE = "PRICE", APPROVEDSELLINGRATE = 105m, isApproved = 1 });
            db.Insert("PRICE_FORMULA_MASTER", new { MCODE = "ITEM1", TODATE = DateTime.Today.AddDays(30), DISTSELLINGPRICE = 120m });
            Scheme(db, "S1", "ITEM2", "AMOUNT", new[] { (10m, 2m), (20m, 3m) });
        }

        /// <summary>A scheme of D1 for the item in the GT channel, one slab a pair; active by default.</summary>
        public static void Scheme(DatabaseFixture db, string schemeNo, string mcode, string valueType, (decimal AboveQty, decimal Value)[] slabs,
            int toDays = 30, int status = 1, int retailerLevelSchemeType = 0)
        {
            db.Insert("SCHEME_MASTER", new { SchemeNo = schemeNo, SchemeDescription = schemeNo + " scheme", FROMDATE = DateTime.Today.AddDays(-2),
                TODATE = DateTime.Today.AddDays(toDays), STATUS = status, RETAILERLEVELSCHEMETYPE = retailerLevelSchemeType });
            db.Insert("SCHEME_AREA_DETAIL", new { SchemeNo = schemeNo, DISTRIBUTOR = "D1" });
            db.Insert("SCHEME_BRAND_DETAIL", new { SchemeNo = schemeNo, MCode = mcode, Channel = "GT", DISTRIBUTOR = "D1" });
            foreach (var (aboveQty, value) in slabs)
            {
                db.Insert("SCHEME_DISCOUNT_RANGE", new { SchemeNo = schemeNo, AboveQty = aboveQty, Uom = "EACH", SchemeType = "AMOUNT", Value = value, ValueType = valueType });
            }
        }
    }
}
