// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine.ReportClass): the base of
// the typed report classes. The stand-in loads no .rpt; the resource names are kept as given.
namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportClass : ReportDocument
    {
        public virtual string ResourceName { get; set; }

        public virtual bool NewGenerator { get; set; }

        public virtual string FullResourceName { get; set; }
    }
}
