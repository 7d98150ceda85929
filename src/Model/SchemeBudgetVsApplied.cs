/*
 * Records, for one scheme and company, a budget next to the amounts applied against it and the
 * last date it was applied.
 */
namespace SchemeEngine.Model
{
    public class SchemeBudgetVsApplied
    {
        /// <summary>
        /// COMPANYID is a string here, although the detail models hold CompanyId as an int.
        /// </summary>
        public string? COMPANYID { get; set; }
        public string? SchemeNo { get; set; }
        public decimal BUDGET { get; set; }
        public decimal APPLIED { get; set; }
        public DateTime? LASTAPPLIEDDATE { get; set; }
        /// <summary>
        /// QPSAPPLIED and DISTRIBUTORBUDGET are nullable and can be absent, whereas the other
        /// amounts read 0 when unset.
        /// </summary>
        public decimal? QPSAPPLIED { get; set; }
        public decimal? DISTRIBUTORBUDGET { get; set; }
        public decimal APPLIED_UPLOADED { get; set; }
        public decimal PrimarySchemeAmount { get; set; }
        public string? PrimarySchemeNo { get; set; }
    }
}
