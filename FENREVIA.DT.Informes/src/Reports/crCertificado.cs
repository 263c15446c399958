namespace FENREVIA.DT.Informes.Reports
{
    /// <summary>
    /// Typed wrapper over the compliance certificate report: a parameter for every Certificado text
    /// and the print date.
    /// </summary>
    public class crCertificado : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
        public crCertificado()
		{
            DeclareParameters("TituloInforme", "FechaImpresion");
		}

        public override string ResourceName
        {
            get { return "crCertificado.rpt"; }
            set { }
        }
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "FENREVIA.DT.Informes.Reports.crCertificado.rpt"; }
            set { }
        }
    }
}
