/*
 * Holds one discount row for a scheme: a quantity threshold with its unit, a value with its value
 * type, and a company id.
 */
namespace SchemeEngine.Model
{
    public class SchemeDiscountDetail
    {
        public string? SchemeNo { get; set; }
        /// <summary>
        /// A decimal, so fractional thresholds such as 2.5 are allowed.
        /// </summary>
        public decimal AboveQty { get; set; }
        public string? Uom { get; set; }
        public string? SchemeType { get; set; }
        public decimal Value { get; set; }
        public string? ValueType { get; set; }
        public int CompanyId { get; set; }
    }
}
