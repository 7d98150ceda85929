namespace SchemeEngine.Model
{
    /// <summary>
    /// Scheme return object
    /// </summary>
    public class SchemeResultReturnModel
    {
        /// <summary>
        /// Get the identifier of the Scheme
        /// </summary>
        public string? SchemeNo { get; set; }
        /// <summary>
        /// Get the total budget amount
        /// </summary>
        public decimal Budget { get; set; }
        /// <summary>
        /// 1=Yes,0=No, If this scheme is ProRata scheme
        /// </summary>
        public int ProRata { get; set; }
        /// <summary>
        /// 1=Yes,0=No, If this scheme is QPS scheme
        /// </summary>
        public int QPS { get; set; }
        /// <summary>
        /// 1=Yes,0=No, If this scheme is combi scheme
        /// </summary>
        public int Combi { get; set; }
        /// <summary>
        /// 1=Yes,0=No, If this scheme is retailer share scheme
        /// </summary>
        public int RetailerLevelScheme { get; set; }
        /// <summary>
        /// If this is a area wise scheme. Just tells the area budget
        /// </summary>
        public decimal AreaBudget { get; set; }
        /// <summary>
        /// Tells the above qty for the scheme to apply
        /// </summary>
        public decimal AboveQty { get; set; }
        /// <summary>
        /// Value to reduce from item value
        /// </summary>
        public decimal Value { get; set; }
        /// <summary>
        /// Unlike Budget, which is decimal, this is int, so a fractional budget cannot be stored
        /// here without loss. Internal setter: only this assembly assigns it.
        /// </summary>
        public int RemainingBudget { get; internal set; }
        public string? SchemeNature { get; internal set; }
        /// <summary>
        /// Typed object, so any value type is boxed and callers must cast.
        /// </summary>
        public object? MCODE { get; internal set; }
        
        #region Defaults

        /// <summary>
        /// Contract Price
        /// </summary>
        public string SchemeDescription { get; set; } = "CONTRACTPRICE";
        /// <summary>
        /// PRICE
        /// </summary>
        public string Type { get; set; } = "PRICE";
        /// <summary>
        /// These defaults describe a contract-price amount discount per EACH unit; a new instance
        /// keeps them unless the caller overwrites them.
        /// </summary>
        public string SchemeType { get; set; } = "AMOUNT";
        /// <summary>
        /// 1
        /// </summary>
        public int Claimable { get; set; } = 1;
        /// <summary>
        /// Empty rather than null, so callers can read it without a null check.
        /// </summary>
        public string BudgetLevel { get; set; } = string.Empty;
        public string Unit { get; set; } = "EACH";
        public string SchemeDiscountType { get; set; } = "AMOUNT";
        public string ValueType { get; set; } = "AMOUNT";
        #endregion
    }
}
