/*
 * Holds one item master row as a flat set of settable properties with no logic, so every value,
 * and any agreement between values, depends on the code that fills and reads it. Strings default
 * to null and decimals and ints to zero. Only the DateTime? members can tell an unset date apart
 * from a real one. Many flag-like members are ints rather than bools, so they accept any integer,
 * and readers must decide how to treat values other than zero and one.
 */
namespace SchemeEngine.Model
{
    public class MenuitemModelForScheme
    {
        public string Serial { get; set; }
        public string MCODE { get; set; }
        public string MENUCODE { get; set; }
        public string DESCA { get; set; }
        public string DESCB { get; set; }
        public string PARENT { get; set; }
        public string TYPE { get; set; }
        public string BASEUNIT { get; set; }
        public string ALTUNIT { get; set; }
        /// <summary>
        /// CONFACTOR is 0m when unset. Code that multiplies a quantity by it then gets 0, and
        /// decimal division by it throws DivideByZeroException, so handle zero first.
        /// </summary>
        public decimal CONFACTOR { get; set; }
        /// <summary>
        /// RATE_A, RATE_B and the later RATE_C are independent decimals; nothing here keeps them in
        /// any order or ties them to PRATE_A and PRATE_B.
        /// </summary>
        public decimal RATE_A { get; set; }
        public decimal RATE_B { get; set; }
        public decimal PRATE_A { get; set; }
        public decimal PRATE_B { get; set; }
        public decimal VAT { get; set; }
        public decimal MINLEVEL { get; set; }
        public decimal MAXLEVEL { get; set; }
        public decimal ROLEVEL { get; set; }
        public decimal MINWARN { get; set; }
        public decimal MAXWARN { get; set; }
        public decimal ROWARN { get; set; }
        public int LEVELS { get; set; }
        public string BRAND { get; set; }
        public string MODEL { get; set; }
        public string MGROUP { get; set; }
        public string FCODE { get; set; }
        public string ECODE { get; set; }
        public string DISMODE { get; set; }
        public decimal DISRATE { get; set; }
        public decimal DISAMOUNT { get; set; }
        public decimal RECRATE { get; set; }
        public decimal MARGIN { get; set; }
        public decimal PRERATE { get; set; }
        public decimal PRESRATE { get; set; }
        /// <summary>
        /// DISCONTINUE is an int, not a bool, so values such as 2 or -1 can be stored; the same
        /// holds for FLGNEW, HASSERIAL, HASBATCH and the other int members named like flags.
        /// </summary>
        public int DISCONTINUE { get; set; }
        public string MODES { get; set; }
        public decimal PRERATE1 { get; set; }
        public decimal PRERATE2 { get; set; }
        /// <summary>
        /// SCHEME_A through SCHEME_E are five separate strings with no shared checks, and an unset
        /// one is null rather than empty.
        /// </summary>
        public string SCHEME_A { get; set; }
        public string SCHEME_B { get; set; }
        public string SCHEME_C { get; set; }
        public string SCHEME_D { get; set; }
        public string SCHEME_E { get; set; }
        public int FLGNEW { get; set; }
        public string SALESMANID { get; set; }
        public decimal TDAILY { get; set; }
        public decimal TMONTHLY { get; set; }
        public decimal TYEARLY { get; set; }
        public decimal VPRATE { get; set; }
        public decimal VSRATE { get; set; }
        public string PATH { get; set; }
        public string PTYPE { get; set; }
        public string SUPCODE { get; set; }
        public decimal LATESTBILL { get; set; }
        public int ZEROROLEVEL { get; set; }
        public string MCAT { get; set; }
        public string MIDCODE { get; set; }
        public string SAC { get; set; }
        public string SRAC { get; set; }
        public string PAC { get; set; }
        public string PRAC { get; set; }
        public decimal RATE_C { get; set; }
        public decimal CRATE { get; set; }
        public string GENERIC { get; set; }
        public int ISUNKNOWN { get; set; }
        /// <summary>
        /// EDATE, TSTOP and the other DateTime? members can be null when no value is set; test
        /// HasValue before reading Value, which throws InvalidOperationException on null.
        /// </summary>
        public DateTime? EDATE { get; set; }
        public DateTime? TSTOP { get; set; }
        public string BARCODE { get; set; }
        public int HASSERIAL { get; set; }
        public int HASSERVICECHARGE { get; set; }
        public string DIMENSION { get; set; }
        public decimal FOB { get; set; }
        public string COLOR { get; set; }
        public string PACK { get; set; }
        public string PRODTYPE { get; set; }
        public decimal GWEIGHT { get; set; }
        public decimal NWEIGHT { get; set; }
        public decimal CBM { get; set; }
        public int HASBATCH { get; set; }
        public string SUPITEMCODE { get; set; }
        public DateTime? LPDATE { get; set; }
        public DateTime? CRDATE { get; set; }
        public string TAXGROUP_ID { get; set; }
        public string MCAT1 { get; set; }
        public int ISBARITEM { get; set; }
        public int HASBULKRATE { get; set; }
        public DateTime? REQEXPDATE { get; set; }
        public string WHOUSE { get; set; }
        public decimal MAXSQTY { get; set; }
        public string TRNUSER { get; set; }
        public string DIVISIONS { get; set; }
        public int BillingDisplay { get; set; }
        public int IsQtyUnknown { get; set; }
        public string PRODUCTID { get; set; }
        public decimal CDCMARGIN { get; set; }
        public decimal DMARGIN { get; set; }
        public decimal RDCOMMISSION { get; set; }
        public decimal OCTRI { get; set; }
        /// <summary>
        /// STAMP is an int here, while FiscalYearForScheme uses a double and PriceDetail a bool for
        /// a member of the same name, so copying it between these types needs a conversion.
        /// </summary>
        public int STAMP { get; set; }
        public string BRANDCODE { get; set; }
        public decimal PCL { get; set; }
        public string STATUS { get; set; }
        public decimal GST { get; set; }
        /// <summary>
        /// MRP and the later LabeledMRP are separate decimals; setting one leaves the other at its
        /// earlier value or at 0m.
        /// </summary>
        public decimal MRP { get; set; }
        public string UnicodeItemName { get; set; }
        public string Manufacturer { get; set; }
        public string Rack { get; set; }
        public string ProductType { get; set; }
        public string Phone { get; set; }
        public string Weighable { get; set; }
        public decimal Discount { get; set; }
        public string ItemShortName { get; set; }
        public string Yop { get; set; }
        public string Author { get; set; }
        public int TotalPages { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public int ShowOnlineStore { get; set; }
        public string BEM { get; set; }
        public string HSNCode { get; set; }
        public decimal PurchaseAbatement { get; set; }
        public decimal SalesAbatement { get; set; }
        public decimal PurchaseGSTOn { get; set; }
        public decimal SalesGSTOn { get; set; }
        public int IsExempted { get; set; }
        public string TaxType { get; set; }
        public string ImageUpload { get; set; }
        public string Supplier { get; set; }
        public int StorePickUp { get; set; }
        public int InclusiveOfTax { get; set; }
        public DateTime? BatchExpiry { get; set; }
        public DateTime? MfgDate { get; set; }
        public int DigitsAfterDecimal { get; set; }
        public string ItemPreparation { get; set; }
        public string RepackConvers { get; set; }
        public string Description { get; set; }
        public decimal BaseUOMVolume { get; set; }
        public decimal SubUOMVolume { get; set; }
        public string EXPIRYDATEFORMAT { get; set; }
        public string VERTICAL { get; set; }
        public int SHELFLIFE { get; set; }
        /// <summary>
        /// SHELFLIFE and SELFLIFE are two distinct int members, each set and read on its own;
        /// neither mirrors the other.
        /// </summary>
        public int SELFLIFE { get; set; }
        public decimal Contract_Discount { get; set; }
        public int isApproved { get; set; }
        public decimal In_Rate_A { get; set; }
        public decimal In_Rate_B { get; set; }
        public decimal In_Rate_C { get; set; }
        public int HASECSCHARGE { get; set; }
        public decimal Ex_Prate_A { get; set; }
        public decimal SMARGIN { get; set; }
        public decimal IN_PRATE_A { get; set; }
        public string WARRANTY { get; set; }
        public int ISACTIVE { get; set; }
        public int HASVARIANT { get; set; }
        public string TaxCategory { get; set; }
        public int ENABLEITEMWISEBATCH { get; set; }
        public int IsRecurringItem { get; set; }
        /// <summary>
        /// FoodPrepTime is a non-nullable TimeSpan, so an unset value is TimeSpan.Zero and looks
        /// the same as a real zero duration.
        /// </summary>
        public TimeSpan FoodPrepTime { get; set; }
        public decimal LabeledMRP { get; set; }
        public decimal RECWRATE { get; set; }
        public string FolloupItem { get; set; }
        public int HASCOMMISSIONCHARGE { get; set; }
        public int ISRECURRING { get; set; }
        /// <summary>
        /// ROW_VERSION and ORIGIN_ROW_VERSION are plain ints with nothing linking them; any
        /// comparison between the two is left to the code that uses this type.
        /// </summary>
        public int ROW_VERSION { get; set; }
        public int ORIGIN_ROW_VERSION { get; set; }
        public decimal ECSRATE { get; set; }
        public string COMPANYID { get; set; }
        public string HIERARCHY { get; set; }
        public string ProductCode { get; set; }
        public string CATEGORYCODE { get; set; }
        public string brand_manual { get; set; }
        public string size_manual { get; set; }
        /// <summary>
        /// guid is a string, not System.Guid, so no format is enforced and an unset value is null
        /// rather than Guid.Empty.
        /// </summary>
        public string guid { get; set; }
        public int ISAMOUNTWISEBILL { get; set; }
        public decimal LENGTH { get; set; }
        public decimal WIDTH { get; set; }
        public decimal BREADTH { get; set; }
        public int EnableAutoBatch { get; set; }
        public string ItemCostCenter { get; set; }
        public int MustSellSkuForSFA { get; set; }
        public string SKU_SIZE_MANUAL { get; set; }

    }
}
