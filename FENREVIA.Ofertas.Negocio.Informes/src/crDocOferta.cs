namespace FENREVIA.Ofertas.Negocio.Informes
{
    /// <summary>
    /// Typed report for the offer document (data: dsOferta). InformeManager sets one
    /// parameter per DocOferta text, so the report declares exactly those keys.
    /// </summary>
    public class crDocOferta : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public crDocOferta()
        {
            DeclareParameters("PrecioUnico");
        }

        public override string ResourceName
        {
            get { return "crDocOferta.rpt"; }
            set { }
        }
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "FENREVIA.Ofertas.Negocio.Informes.crDocOferta.rpt"; }
            set { }
        }
    }
}
