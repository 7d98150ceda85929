/*
 * Carries one company record as settable properties with no logic, so every value comes from
 * whatever code fills the object. Most members are strings and stay null until set, ISBRANCH is an
 * int, and the three DateTime members cannot be null.
 */
namespace SchemeEngine.Model
{
    public class CompanyForScheme
    {
        public string INITIAL { get; set; }
        public string NAME { get; set; }
        public string ADDRESS { get; set; }
        public string TELA { get; set; }
        public string VAT { get; set; }
        public string TELB { get; set; }
        public string EMAIL { get; set; }
        public string WEBSITE { get; set; }
        public string FAX { get; set; }
        /// <summary>
        /// ISBRANCH is an int rather than a bool, so any integer can be stored, and code reading it
        /// must decide how to treat values other than 0 and 1.
        /// </summary>
        public int ISBRANCH { get; set; }
        /// <summary>
        /// FBDATE and FEDATE are plain DateTime, so an unset value reads as DateTime.MinValue
        /// rather than null; check for that before comparing with a real date.
        /// </summary>
        public DateTime FBDATE { get; set; }
        public DateTime FEDATE { get; set; }
        /// <summary>
        /// FBDATE_BS and FEDATE_BS are separate strings, and nothing here ties them to FBDATE and
        /// FEDATE, so setting one pair leaves the other unchanged.
        /// </summary>
        public string FBDATE_BS { get; set; }
        public string FEDATE_BS { get; set; }
        /// <summary>
        /// PhiscalID has the same name and string type as FiscalYearForScheme.PhiscalID, so the two
        /// can be compared directly by value.
        /// </summary>
        public string PhiscalID { get; set; }
        public string ID { get; set; }
        public string ACID { get; set; }
        public string BRANCHID { get; set; }
        public string PARENTID { get; set; }
        public string COMPANYID { get; set; }
        public string ORG_TYPE { get; set; }
        public string STATE { get; set; }
        public string ADDRESS2 { get; set; }
        public string POSTALCODE { get; set; }
        public string PLACE { get; set; }
        public string GSTNO { get; set; }
        public string CUSTOMERCODE { get; set; }
        public string MERCHANTLEGALNAME { get; set; }
        public string PINCODE { get; set; }
        public string CITY { get; set; }
        public string GSTTYPE { get; set; }
        public string CIN { get; set; }
        public string DISTRICT { get; set; }
        public string AccountNo { get; set; }
        public string AcountHolder { get; set; }
        public string BankBranch { get; set; }
        public string BankName { get; set; }
        public string IFSCCode { get; set; }
        public string Declaration { get; set; }
        public string STATENAME { get; set; }
        public string companyType { get; set; }
        public string COMID { get; set; }
        public string TYPE { get; set; }
        public string BRANCHNAME { get; set; }
        public string ZSMCode { get; set; }
        public string ZSMName { get; set; }
        public string AHCode { get; set; }
        public string AHName { get; set; }
        public string SoCode { get; set; }
        public string SoName { get; set; }
        public string MerchandiserCode { get; set; }
        public string MerchandiserName { get; set; }
        public string SO { get; set; }
        public string REPORTPORT { get; set; }
        public string TRANSACTIONPORT { get; set; }
        /// <summary>
        /// DayCloseDate, like the other DateTime members, reads DateTime.MinValue when it is never
        /// assigned.
        /// </summary>
        public DateTime DayCloseDate { get; set; }

    }

}
