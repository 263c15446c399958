namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Process of a sector within a business.
    /// </summary>
    public class Negocio_Sector_Proceso
    {
        public short IdNegocio { get; set; }
        public string IdSector { get; set; }
        public string IdProceso { get; set; }
    }
}
