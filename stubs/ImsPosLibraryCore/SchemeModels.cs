// Small replacement for the maker's core library ImsPosLibraryCore, which is not available here:
// only the members that SchemeEngine uses.
namespace ImsPosLibraryCore.BusinessModels.DMS_Scheme
{
    public class SchemeRequest
    {
        public string CompanyId { get; set; } = string.Empty;
        public string Mcode { get; set; } = string.Empty;
        public decimal Qty { get; set; }
        public string RetailerCode { get; set; } = string.Empty;
        public decimal Amount { get; set; }
        public decimal TotalWeight { get; set; }
        public int RetailerLevelSchemeType { get; set; }
    }

    public class SchemeReturnModel
    {
        public string Mcode { get; set; } = string.Empty;
        public string SchemeNo { get; set; } = string.Empty;
        public string SchemeDescription { get; set; } = string.Empty;
        public decimal Discount { get; set; }
    }
}
