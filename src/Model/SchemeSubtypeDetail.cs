/*
 * Pairs a scheme number with a channel, a subtype and an SKU for one company.
 */
namespace SchemeEngine.Model
{
    public class SchemeSubtypeDetail
    {
        public string? SchemeNo { get; set; }
        public string? Channel { get; set; }
        public string? Subtype { get; set; }
        public string? SKU { get; set; }
        public int CompanyId { get; set; }
    }
}
