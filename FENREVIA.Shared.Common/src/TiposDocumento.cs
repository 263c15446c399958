namespace FENREVIA.Shared.Common
{
    /// <summary>
    /// Kinds of technical document.
    /// </summary>
    public enum TiposDocumento
    {
        CertificadoCalidad,
        Especificaciones,
        FichaTecnicaPlastico,
        FichaTecnicaFibra,
        HojaSeguridad,
        Certificado
    }
}
