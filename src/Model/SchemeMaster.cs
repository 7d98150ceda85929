/*
 * Holds one scheme's full settings as a plain property bag: budget figures, int-coded option
 * flags, a threshold quantity with unit and value, retailer and distributor fields, status and
 * validity dates. It contains no logic.
 */
namespace SchemeEngine.Model
{
    public class SchemeMaster
    {
        public string? SchemeNo { get; set; }
        public string? SchemeDescription { get; set; }
        public string? Type { get; set; }
        public string? SchemeType { get; set; }
        public decimal Budget { get; set; }
        /// <summary>
        /// Stored separately from Budget; nothing here keeps it at or below Budget.
        /// </summary>
        public decimal RemainingBudget { get; set; }
        public string? MCode { get; set; }
        /// <summary>
        /// Claimable, Prorata, Qps, Combi and RetailerLevelScheme are ints rather than bools, so
        /// values other than 0 and 1 are accepted.
        /// </summary>
        public int Claimable { get; set; }
        public int Prorata { get; set; }
        public int Qps { get; set; }
        public int Combi { get; set; }
        public int RetailerLevelScheme { get; set; }
        public string? BudgetLevel { get; set; }
        public decimal AreaBudget { get; set; }
        public decimal AboveQty { get; set; }
        public string? Unit { get; set; }
        public decimal Value { get; set; }
        public string? SchemeDiscountType { get; set; }
        public string? ValueType { get; set; }
        public string? Retailer { get; set; }
        public string? Distributor { get; set; }
        public string? SchemeNature { get; set; }
        /// <summary>
        /// FROMDATE, TODATE, STATUS and RETAILERLEVELSCHEMETYPE have internal setters, so only code
        /// in this assembly can set them. FROMDATE and TODATE read DateTime.MinValue if never set.
        /// </summary>
        public DateTime FROMDATE { get; internal set; }
        public DateTime TODATE { get; internal set; }
        public int STATUS { get; internal set; }
        public int RETAILERLEVELSCHEMETYPE { get; internal set; }

    }
}
