/*
 * Holds one account record for scheme work as a flat set of settable properties with no logic,
 * validation or links between fields. Every string, date and byte array is nullable and reads null
 * until assigned. Every decimal, int and bool is non-nullable and reads 0 or false until assigned,
 * so an unset value cannot be told apart from a stored zero or false.
 */
namespace SchemeEngine.Model
{
    public class RMD_ACLIST_For_Scheme
    {
        /// <summary>
        /// An int that reads 0 until assigned; nothing here makes it unique across records.
        /// </summary>
        public int SERIAL { get; set; }
        public string? ACID { get; set; }
        public string? ACNAME { get; set; }
        public string? PARENT { get; set; }
        public string? TYPE { get; set; }
        /// <summary>
        /// A non-nullable decimal, so a record built without this value reports 0.
        /// </summary>
        public decimal OPBAL { get; set; }
        public string? MAPID { get; set; }
        public bool IsBasicAc { get; set; }
        public string? ADDRESS { get; set; }
        public string? PHONE { get; set; }
        public string? FAX { get; set; }
        public string? EMAIL { get; set; }
        public string? VATNO { get; set; }
        public string? PType { get; set; }
        /// <summary>
        /// CRLIMIT and CRPERIOD both read 0 when unset; the class does not enforce any relation
        /// between them.
        /// </summary>
        public decimal CRLIMIT { get; set; }
        public int CRPERIOD { get; set; }
        public string? SALEREF { get; set; }
        public string? ACCODE { get; set; }
        /// <summary>
        /// An int with no range check, so negative values are accepted.
        /// </summary>
        public int LEVELS { get; set; }
        public bool FLGNEW { get; set; }
        public string? COMMON { get; set; }
        public string? PATH { get; set; }
        public string? INITIAL { get; set; }
        /// <summary>
        /// Nullable, so a missing date stays null rather than becoming DateTime.MinValue.
        /// </summary>
        public DateTime? EDATE { get; set; }
        public string? DISMODE { get; set; }
        public string? MCAT { get; set; }
        public bool HASSUBLEDGER { get; set; }
        public string? RATETYPE { get; set; }
        public bool INVCHECK { get; set; }
        public int LEADTIME { get; set; }
        public decimal AUTOFILLVALUE { get; set; }
        public string? ACTYPE { get; set; }
        public string? MAINGROUP { get; set; }
        public string? CrmCode { get; set; }
        public string? DIV { get; set; }
        public bool ISACTIVE { get; set; }
        /// <summary>
        /// ISCOMMONAC and ISCOMMON are two separate bools with their own storage; setting one
        /// leaves the other unchanged.
        /// </summary>
        public bool ISCOMMONAC { get; set; }
        /// <summary>
        /// CHANEL and Channel are distinct properties; a value stored in one is not visible through
        /// the other.
        /// </summary>
        public string? CHANEL { get; set; }
        public string? Currency { get; set; }
        public string? GSTTYPE { get; set; }
        public string? MAILTYPE { get; set; }
        public string? MOBILE { get; set; }
        public string? STATE { get; set; }
        public string? CITY { get; set; }
        public string? GSTNO { get; set; }
        public string? ADHARNO { get; set; }
        public string? ERPPLANTCODE { get; set; }
        public string? TITLE { get; set; }
        public string? shortname { get; set; }
        public string? customerID { get; set; }
        public string? LANDMARK { get; set; }
        public string? AREA { get; set; }
        public string? POSTALCODE { get; set; }
        public string? PRICELEVELCONFIG { get; set; }
        public string? PRICELEVEL { get; set; }
        public string? PSTYPE { get; set; }
        public string? TEMPADDRESS { get; set; }
        public string? CTYPE { get; set; }
        public string? CATEGORY { get; set; }
        public string? COMPANYID { get; set; }
        public decimal CBALANCE { get; set; }
        public string? Channel { get; set; }
        public string? GEO { get; set; }
        public string? ROUTE { get; set; }
        public string? RouteDays { get; set; }
        public string? SO { get; set; }
        public string? PMODE { get; set; }
        public DateTime? UPDATEDDATE { get; set; }
        public string? ERPSTOCKLOCATIONCODE { get; set; }
        public string? DISTRICT { get; set; }
        public string? CONTACTPERSON { get; set; }
        public string? CONTACTMOBILE { get; set; }
        public string? CONTACTEMAIL { get; set; }
        public string? COM_PREFIX { get; set; }
        /// <summary>
        /// A plain decimal with no bounds, so values below 0 or above 100 are stored as given.
        /// </summary>
        public decimal CUS_FIX_DISCOUNT_PER { get; set; }
        public bool IMPORTERTAG { get; set; }
        public string? SM { get; set; }
        public string? SUBCHANNEL { get; set; }
        public string? STAMP { get; set; }
        public bool isFDApproved { get; set; }
        public bool isRDApproved { get; set; }
        /// <summary>
        /// Reads 0 when unset, like the other discount decimal above.
        /// </summary>
        public decimal CUS_Remote_Discount { get; set; }
        public bool isApproved { get; set; }
        public string? PCL { get; set; }
        public string? HSN_SACCODE { get; set; }
        public string? BANKACCOUNTNUMBER { get; set; }
        public string? IFSC_CODE { get; set; }
        public string? BANKBUILDING { get; set; }
        public string? mode { get; set; }
        public bool isReverseChargeApplicable { get; set; }
        public bool isRCMApplicable { get; set; }
        public bool isAutoGSTApplicable { get; set; }
        public bool isTDSapplicable { get; set; }
        public string? AREA_ID { get; set; }
        public bool enableDivSelectionTable { get; set; }
        public bool ISCOMMON { get; set; }
        public string? DDA_NO { get; set; }
        public string? NCDA_NO { get; set; }
        public bool BlockNegativeBalance { get; set; }
        public string? BANKCODE { get; set; }
        public string? BANKNAME { get; set; }
        public string? BANKID { get; set; }
        /// <summary>
        /// ROW_VERSION and ORIGIN_ROW_VERSION hold array references. Assigning the same array to
        /// two records makes them share it, and changing its bytes shows through both.
        /// </summary>
        public byte[]? ROW_VERSION { get; set; }
        public byte[]? ORIGIN_ROW_VERSION { get; set; }
        public bool ISBRANCH { get; set; }
        public string? OutletType { get; set; }
        public string? TradeType { get; set; }
        public string? SSMCODE { get; set; }
        public string? GROUPNAME { get; set; }
        public string? SOCode { get; set; }
        public string? SOName { get; set; }
        public string? ZSMCode { get; set; }
        public string? ZSMName { get; set; }
        public string? AHCode { get; set; }
        public string? AHName { get; set; }
        public string? MerchandiserCode { get; set; }
        public string? MerchandiserName { get; set; }
        public string? CUSTGRP { get; set; }
        public string? DistrictCode { get; set; }
        public string? TownCode { get; set; }
        public string? Status { get; set; }
        public string? PLANT { get; set; }
        public string? PTERMS { get; set; }
        public string? CREATEDBY { get; set; }
        /// <summary>
        /// CREATEDON is a string, whereas CDATE, EDATE and UPDATEDDATE are DateTime?. No conversion
        /// between these forms happens in this class.
        /// </summary>
        public string? CREATEDON { get; set; }
        public string? COUNTRY { get; set; }
        public string? COUNTRYCODE { get; set; }
        public string? CITYCODE { get; set; }
        /// <summary>
        /// Stored as free text with no parsing into days.
        /// </summary>
        public string? VISITDAY { get; set; }
        public string? Owner_Name { get; set; }
        public string? Owner_Contact_Number { get; set; }
        public string? UPLOADEDCUSTOMERCODE { get; set; }
        public string? dumpcode { get; set; }
        public string? approvedBy { get; set; }
        /// <summary>
        /// Kept as one string; this class neither splits nor checks its contents.
        /// </summary>
        public string? STOCKISTCODELIST { get; set; }
        public string? MUNICIPALITY { get; set; }
        public bool IS_OVERSEAS_PARTY { get; set; }
        public string? PCompany { get; set; }
        public string? PCompanyName { get; set; }
        public string? BUSINESSTYPE { get; set; }
        public string? CONTRACTPRICEID { get; set; }
        /// <summary>
        /// A bool that reads false unless assigned, so a record loaded without this column reports
        /// no transaction.
        /// </summary>
        public bool HASTRANSACTION { get; set; }
        public string? CATEGORY_ID { get; set; }
        public string? SUPTYPE { get; set; }
        public string? SALESMANID { get; set; }
        public string? TERMSANDCONDITIONS { get; set; }
        public string? TDS_TYPE { get; set; }
        public DateTime? CDATE { get; set; }
        /// <summary>
        /// LocationLongitude and LocationLatitude are non-nullable decimals, so a record without
        /// coordinates reads as 0, 0 instead of null.
        /// </summary>
        public decimal LocationLongitude { get; set; }
        public decimal LocationLatitude { get; set; }
        public string? Permanent_Display { get; set; }
        /// <summary>
        /// From_Date and To_Date are independently nullable, and nothing here checks that From_Date
        /// falls on or before To_Date.
        /// </summary>
        public DateTime? From_Date { get; set; }
        public DateTime? To_Date { get; set; }
        public string? Classification { get; set; }
        public string? VisitFrequency { get; set; }
        /// <summary>
        /// VistFrequency and VisitFrequency are separate properties; a value set on one is not
        /// copied to the other.
        /// </summary>
        public string? VistFrequency { get; set; }
    }
}
