namespace FENREVIA.Ofertas.Negocio.Informes
{
    /// <summary>
    /// Typed report for the price-increase document (data: dsIncrementoPrecios). InformeManager
    /// sets one parameter per DocIncrementoPrecios text; that text set has no keys, so neither has
    /// the report.
    /// </summary>
    public class crDocIncrementoPrecios : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public crDocIncrementoPrecios()
        {
        }

        public override string ResourceName
        {
            get { return "crDocIncrementoPrecios.rpt"; }
            set { }
        }
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "FENREVIA.Ofertas.Negocio.Informes.crDocIncrementoPrecios.rpt"; }
            set { }
        }
    }
}
