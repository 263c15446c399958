/*
 * Join row pairing an IdHojaSeguridad with an IdCAS, with navigation to its parent.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class HojaSeguridad_CAS
    {
        public int IdHojaSeguridad { get; set; }
        public string IdCAS { get; set; }
    
        public virtual HojaSeguridad HojaSeguridad { get; set; }
    }
}
