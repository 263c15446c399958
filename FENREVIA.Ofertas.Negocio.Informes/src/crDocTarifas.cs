namespace FENREVIA.Ofertas.Negocio.Informes
{
    /// <summary>
    /// Typed report for the tariff query document (data: dsTarifas). InformeManager sets one
    /// parameter per DocTarifas text, so the report declares exactly those keys.
    /// </summary>
    public class crDocTarifas : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public crDocTarifas()
        {
            DeclareParameters("Articulo", "Cliente", "ClienteFinal", "De", "Descripcion", "DireccionesCabecera",
                "EscaladosEnKg", "Fecha", "FechaImpresion", "FiltroAplicado", "Grupo", "Ofertas", "OfertasSPOT",
                "Pagina", "PreciosExpresadosEn", "PrecioUnico", "Referencia", "Tarifa", "TipoTarifa", "Titulo",
                "TituloHistorico", "Todas", "ValidoHasta", "VigenciaDe", "VigenciaHasta");
        }

        public override string ResourceName
        {
            get { return "crDocTarifas.rpt"; }
            set { }
        }
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "FENREVIA.Ofertas.Negocio.Informes.crDocTarifas.rpt"; }
            set { }
        }
    }
}
