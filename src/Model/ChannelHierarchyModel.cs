/*
 * Carries one row of channel data: three code-and-name string pairs plus a DISTRIBUTOR string, all
 * settable, with no logic.
 */
namespace SchemeEngine.Model
{
    public class ChannelHierarchyModel
    {

        public string TradeChannelCode { get; set; }
        public string TradeChannelName { get; set; }
        public string TradeTypeCode { get; set; }
        public string TradeTypeName { get; set; }
        public string OutletTypeCode { get; set; }
        public string OutletTypeName { get; set; }
        public string DISTRIBUTOR { get; set; }
    }
}
