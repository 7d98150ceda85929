/*
 * Holds one item price row valid from FROMDATE to TODATE, with several price figures, a tax rate
 * and creation and approval fields, all settable.
 */
namespace SchemeEngine.Model
{
    public class PriceDetail
    {
        public string PRICEID { get; set; }
        public DateTime FROMDATE { get; set; }
        public string MCODE { get; set; }
        public DateTime TODATE { get; set; }
        public decimal IMPLANDINGCOST { get; set; }
        public decimal IMPSELLINGPRICE { get; set; }
        public decimal DISTSELLINGPRICE { get; set; }
        public decimal RETSELLINGPRICE { get; set; }
        public decimal MRP { get; set; }
        public decimal VATRATE { get; set; }
        public string CREATEDBY { get; set; }
        public DateTime CREATEDDATE { get; set; }
        public string APPROVEDBY { get; set; }
        /// <summary>
        /// APPROVEDDATE, REAPPROVED_DATE and MODIFIEDDATE can be null, but CREATEDDATE, FROMDATE
        /// and TODATE cannot and read DateTime.MinValue when unset.
        /// </summary>
        public DateTime? APPROVEDDATE { get; set; }
        /// <summary>
        /// STAMP and isApproved are bools here, unlike the int members of the same names in
        /// PriceApprovalModel.
        /// </summary>
        public bool STAMP { get; set; }
        public bool isApproved { get; set; }
        public decimal CONVERSIONFACTOR { get; set; }
        public string FORMULATYPE { get; set; }
        public DateTime? REAPPROVED_DATE { get; set; }
        public DateTime? MODIFIEDDATE { get; set; }
    }

}
