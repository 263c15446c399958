namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// A process an application is used in.
    /// </summary>
    public class Aplicacion_Proceso
    {
        public short IdAplicacion { get; set; }
        public string IdProceso { get; set; }
    
        public virtual Aplicacion Aplicacion { get; set; }
    }
}
