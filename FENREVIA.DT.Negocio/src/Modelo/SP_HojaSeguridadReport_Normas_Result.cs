/*
 * Result row giving an IdNorma and its Descripcion under a short TipoClasificacion id.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_HojaSeguridadReport_Normas_Result
    {
        public short TipoClasificacion { get; set; }
        public string IdNorma { get; set; }
        public string Descripcion { get; set; }
    }
}
