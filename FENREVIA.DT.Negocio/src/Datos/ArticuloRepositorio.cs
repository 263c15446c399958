/*
 * Reads articles through the Entity Framework context that each repository instance owns. It can
 * fetch an article by key or with its fibra and plástico technical data loaded, read the internal
 * article code from the KIT formula material rows, filter articles with a caller's predicate, and
 * get the plant number from a stored procedure.
 */
using System;
using System.Linq;
using FENREVIA.DT.Negocio.Dominio;
using FENREVIA.DT.Negocio.Modelo;
using System.Linq.Expressions;
using System.Data.Entity;

namespace FENREVIA.DT.Negocio.Datos
{
    class ArticuloRepositorio : IArticuloRepositorio
    {
        private DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        #region IRepositorioArticulo

        public Articulo Obtener(string id)
        {
            return dbContext.Articulos.Find(id);
        }

        public Articulo ObtenerDT(string id)
        {
            // Both navigation properties are loaded in the same query. SingleOrDefault returns
            // null when no row matches and throws if the id matches more than one row.
            return dbContext.Articulos.Include(x => x.FibraDT).Include(x => x.PlasticoDT).Where(x => x.IdArticulo == id).SingleOrDefault();
        }

        public string ObtenerArticuloInterno(string id)
        {
            return dbContext.Materiales.Where(m => m.IdArticulo == id && m.TipoFormula == Constantes.FormulaKIT)
                                       .Select(m => m.ArticuloInterno)
                                       .FirstOrDefault();
        }

        public IQueryable<Articulo> Seleccionar( Expression<Func<Articulo, Boolean>> predicate )
        {
            return dbContext.Articulos.Where( predicate ).OrderBy( a => a.IdArticulo );
        }

        #endregion

        #region Métodos en el api
        public short ObtenerPlantaArticulo(string idArticulo)
        {
            // Takes the first value the procedure returns and parses it as a 16-bit number. An
            // empty result gives null, which Int16.Parse rejects with an exception.
            return Int16.Parse(dbContext.SP_ObtenerPlantaArticulo(idArticulo).FirstOrDefault());
        }
        #endregion

    }
}
