namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// An application that is compatible with another one.
    /// </summary>
    public class Aplicacion_AplicacionCompatible
    {
        public short IdAplicacion { get; set; }
        public short IdAplicacionCompatible { get; set; }
    
        public virtual Aplicacion Aplicacion { get; set; }
        public virtual Aplicacion AplicacionCompatible { get; set; }
    }
}
