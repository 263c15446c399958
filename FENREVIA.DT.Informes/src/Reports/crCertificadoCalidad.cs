namespace FENREVIA.DT.Informes.Reports
{
    /// <summary>
    /// Typed wrapper over the quality certificate report; its only parameter is the modification
    /// date.
    /// </summary>
    public class crCertificadoCalidad : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
        public crCertificadoCalidad()
		{
            DeclareParameters("FechaModificacion");
		}

        public override string ResourceName
        {
            get { return "crCertificadoCalidad.rpt"; }
            set { }
        }
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "FENREVIA.DT.Informes.Reports.crCertificadoCalidad.rpt"; }
            set { }
        }
    }
}
