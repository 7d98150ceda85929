/*
 * Groups the master rows and the area, brand, channel, discount and subtype detail rows for
 * schemes into one object, each as a nullable sequence.
 */
namespace SchemeEngine.Model
{
    public class SchemeAllModel
    {
        /// <summary>
        /// Each sequence stays null until assigned, so readers must handle null as well as empty.
        /// </summary>
        public IEnumerable<SchemeMaster>? SchemeMaster { get; set; }
        public IEnumerable<SchemeAreaDetails>? AreaDetail { get; set; }
        public IEnumerable<SchemeBrandDetail>? BrandDetail { get; set; }
        public IEnumerable<SchemeChannelDetail>? ChannelExclusion { get; set; }
        public IEnumerable<SchemeDiscountDetail>? DiscountRange { get; set; }
        public IEnumerable<SchemeSubtypeDetail>? SubtypeExclusion { get; set; }
    }
}
