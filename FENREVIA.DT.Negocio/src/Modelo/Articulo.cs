/*
 * Article entity keyed by a string IdArticulo, holding descriptive text fields and two flags. Its
 * virtual FibraDT and PlasticoDT navigations reach the fibre or plastic data stored under the same
 * article id.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	public class Articulo
	{
        public string IdArticulo { get; set; }

        public string Nombre { get; set; }

        public string Descripcion { get; set; }

        public string GrupoTecnologico { get; set; }

        public string GrupoProducto { get; set; }

        public string Dosificacion { get; set; }

        public string Polimero { get; set; }

        public string RAL { get; set; }

        public string Color { get; set; }

        public string TipoArticulo { get; set; }

        public string GrupoArticulo { get; set; }

        public bool EsCatalogoCable { get; set; }

        public bool EsKit { get; set; }

        /// <summary>
        /// Reference navigations are null when no related row exists, or when they were neither
        /// included nor lazy-loaded.
        /// </summary>
        public virtual FibraDT FibraDT { get; set; }
        public virtual PlasticoDT PlasticoDT { get; set; }
    }

}
