namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Price criterion (base, polymer, distributor, kg adjustment, area, commission).
    /// </summary>
    public class Criterio
    {
        public short IdCriterio { get; set; }
        public string Descripcion { get; set; }
    }
}
