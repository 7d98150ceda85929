/*
 * Holds one approved-price row for a scheme, distributor, retailer and product, with its validity
 * dates, as settable properties.
 */
namespace SchemeEngine.Model
{
    public class PriceApprovalModel
    {
        public string SCHEMENO { get; set; }
        public string DISTRIBUTORCODE { get; set; }
        public string RETAILERCODE { get; set; }
        public string PRODUCTCODE { get; set; }
        public DateTime VALIDFROM { get; set; }
        public DateTime VALIDTO { get; set; }
        public string TYPE { get; set; } //NEW OR REPEAT
        public decimal APPROVEDSELLINGRATE { get; set; }
        public decimal APPROVEDDISCOUNT { get; set; }
        public int STAMP { get; set; }
        /// <summary>
        /// isApproved is an int and STATUS a free string, each set on its own.
        /// </summary>
        public int isApproved { get; set; }
        public string STATUS { get; set; }
    }


}
