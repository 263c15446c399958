/*
 * Loads one article by code with ArticuloRepositorio.ObtenerDT and answers questions about it:
 * whether it was found, whether its fibre or plastic detail row is present, and whether
 * TipoArticulo matches Constantes.TipoFibra or TipoPlastico. Clasificar must run first. Until then
 * Articulo is null, so every check returns false.
 */
using FENREVIA.DT.Negocio.Datos;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class ArticuloDTClasificador
    {
        private string CodigoArticulo { get; set; }
        public Articulo Articulo { get; private set; }
        public ArticuloDTClasificador(string idArticulo)
        {
            CodigoArticulo = idArticulo;
        }

        public void Clasificar()
        {
            ArticuloRepositorio repositorio = new ArticuloRepositorio();
            Articulo = repositorio.ObtenerDT(CodigoArticulo);
        }
        public bool ExisteArticulo()
        {
            // An Articulo whose IdArticulo is null or empty also counts as not found.
            return Articulo != null && !string.IsNullOrEmpty(Articulo.IdArticulo);
        }

        public bool ExisteInformacionFibra()
        {
            // The order of the && terms matters. ExisteArticulo guards the Articulo dereference,
            // and the FibraDT null test guards the read of FibraDT.IdArticulo.
            return ExisteArticulo() && Articulo.FibraDT != null && !string.IsNullOrEmpty(Articulo.FibraDT.IdArticulo);
        }

        public bool ExisteInformacionPlastico()
        {
            return ExisteArticulo() && Articulo.PlasticoDT != null && !string.IsNullOrEmpty(Articulo.PlasticoDT.IdArticulo);
        }

        public bool EsArticuloFibra()
        {
            return ExisteArticulo() && Articulo.TipoArticulo == Constantes.TipoFibra;
        }

        public bool EsArticuloPlastico()
        {
            return ExisteArticulo() && Articulo.TipoArticulo == Constantes.TipoPlastico;
        }
    }
}
