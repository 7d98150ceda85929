/*
 * Links a scheme number to a brand and item code along with channel, subtype and company.
 */
namespace SchemeEngine.Model
{
    public class SchemeBrandDetail
    {
        public string? SchemeNo { get; set; }
        public string? BrandCode { get; set; }
        public string? BrandName { get; set; }
        public string? MCode { get; set; }
        public string? Channel { get; set; }
        public string? Subtype { get; set; }
        public int CompanyId { get; set; }
        /// <summary>
        /// The setter is internal, so only code in the same assembly can assign DISTRIBUTOR, while
        /// any caller can read it.
        /// </summary>
        public string? DISTRIBUTOR { get; internal set; }
    }
}
