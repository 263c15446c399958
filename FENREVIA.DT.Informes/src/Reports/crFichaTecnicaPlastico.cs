/*
 * Adapts a Crystal Reports ReportClass to the embedded crFichaTecnicaPlastico.rpt: the constructor
 * declares the report's parameter names and one subreport by name, and three overrides fix the
 * resource names and the generator flag.
 */
namespace FENREVIA.DT.Informes.Reports
{
    /// <summary>
    /// Typed wrapper over the plastic data sheet report: a parameter for every FichaTecnica text;
    /// its first subreport takes the weather fastness table.
    /// </summary>
    public class crFichaTecnicaPlastico : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
        public crFichaTecnicaPlastico()
		{
            DeclareParameters("Aditivacion", "AptoEnvases", "AptoJuguetes", "AptoUsoAlimentario",
                "EscalaAzules1_8", "EscalaGrises1_5", "FechaRevision", "LibreMetalesPesados",
                "MasterbatchBase", "Material", "MaterialUsoRecomendado", "MetodoNorma", "No",
                "NombreComercial", "NumeroVersion", "Pie0", "Pie1y2", "PieExistenLimitaciones",
                "Planta1", "Planta7y8", "PorcentajeUsoRecomendado", "Propiedades", "ReglamentoUE",
                "ResolucionAP", "Si", "SolidezIntemperie", "SolidezLuz", "TemperaturaMaxima",
                "TituloInforme", "Unidades", "Valores", "Version", "Y");
            // Unlike the subreports of the safety sheet wrapper, this one is declared with no
            // parameter names.
            DeclareSubreport("crSolidezIntemperie");
		}

        public override string ResourceName
        {
            get { return "crFichaTecnicaPlastico.rpt"; }
            // The empty setter discards any assignment, so these properties always return the
            // constants shown.
            set { }
        }
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "FENREVIA.DT.Informes.Reports.crFichaTecnicaPlastico.rpt"; }
            set { }
        }
    }
}
