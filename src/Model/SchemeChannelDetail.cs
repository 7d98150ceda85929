/*
 * Pairs a scheme number with a channel and an SKU for one company.
 */
namespace SchemeEngine.Model
{
    public class SchemeChannelDetail
    {
        public string? SchemeNo { get; set; }
        public string? Channel { get; set; }
        public string? SKU { get; set; }
        public int CompanyId { get; set; }
    }
}
