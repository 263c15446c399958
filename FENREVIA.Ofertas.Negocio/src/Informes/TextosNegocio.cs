namespace FENREVIA.Ofertas.Negocio.Informes
{
    /// <summary>
    /// Text sets of the business documents, by the id GestorTextosReport knows them under; the
    /// values are those of Informes.
    /// </summary>
    public enum TextosNegocio
    {
        DocumentoOferta = Informes.DocOferta,
        DocumentoTarifa = Informes.DocTarifas,
        DocumentoIncrementoPrecios = Informes.DocIncrementoPrecios
    }
}
