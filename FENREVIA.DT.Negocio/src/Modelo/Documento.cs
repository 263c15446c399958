/*
 * Plain holder for two article codes, a lot and a Bloqueado flag. Unlike the other model classes,
 * it has no DbSet in DocumentacionTecnicaEntities.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class Documento
    {
        public string CodigoArticuloAlbaran
        {
            get;
            set;
        }

        public string CodigoArticulo
        {
            get;
            set;
        }

        public string Lote
        {
            get;
            set;
        }
        public bool Bloqueado
        {
            get;
            set;
        }
    }
}
