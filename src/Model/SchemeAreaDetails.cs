/*
 * Links a scheme number to one area entry with its area type, a budget, distributor and retailer
 * fields, and a company id.
 */
namespace SchemeEngine.Model
{
    public class SchemeAreaDetails
    {
        public string? SchemeNo { get; set; }
        public string? Area { get; set; }
        public string? AreaType { get; set; }
        /// <summary>
        /// A non-nullable decimal that reads 0 when no budget is given.
        /// </summary>
        public decimal Budget { get; set; }
        public string? DISTRIBUTOR { get; set; }
        public string? Retailer { get; set; }
        public int CompanyId { get; set; }
    }
}
