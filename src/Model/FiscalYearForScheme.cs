/*
 * Holds one fiscal-year row; ToString returns PhiscalID, so anything that formats the object, such
 * as string interpolation, shows only that id.
 */
namespace SchemeEngine.Model
{
    public class FiscalYearForScheme
    {
        public string PhiscalID { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public double STAMP { get; set; }
        public int FiscalYearAcEnd { get; set; }

        public override string ToString()
        {
            return this.PhiscalID;
        }
    }

}
