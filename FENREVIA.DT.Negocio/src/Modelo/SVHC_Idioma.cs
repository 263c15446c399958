/*
 * Translated Descripcion of an SVHC for one IdIdioma, with navigation to that SVHC.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class SVHC_Idioma
    {
        public short IdSVHC { get; set; }
        public string IdIdioma { get; set; }
        public string Descripcion { get; set; }
    
        public virtual SVHC SVHC { get; set; }
    }
}
