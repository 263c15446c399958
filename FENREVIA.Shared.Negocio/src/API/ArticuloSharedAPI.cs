/*
 * Gives callers one entry point for article data: commercial names and delivery-note codes come
 * from ArticuloDescriptor, material costs come from CosteDataProvider, and lookups of articles,
 * lots, plants, product groups and technology groups go through the repository. Each method that
 * reads data opens its own RepositorioManager over a new FENREVIASharedEntities context and
 * disposes it before returning, so calls share no state. Some methods chain. The four-argument
 * NombreComercial first reads the M3 article to get its subgroup, and the one-argument
 * CodigoArticuloInterno first resolves the article's plant. Text searches match the filter as a
 * substring of a code field and a name or description field.
 */
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Negocio.Datos;
using FENREVIA.Shared.Negocio.Dominio;
using FENREVIA.Shared.Negocio.Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENREVIA.Shared.Negocio.API
{
    public class ArticuloSharedAPI : IArticuloSharedAPI
    {
        /// <summary>
        /// Builds the commercial name when the caller lacks the technology subgroup. It reads the
        /// article from M3 and takes its Clasificacion as the subgroup, keeps an empty subgroup
        /// when M3 has no such article, and then defers to the five-argument overload.
        /// </summary>
        public string NombreComercial(string codigoArticulo, string grupoTecnologico, string grupoProducto, string descripcionArticulo)
        {
            var subgrupoTecnologico = string.Empty;

            var articuloM3 = this.ObtenerArticuloM3(codigoArticulo);

            if (articuloM3 != null)
            {
                subgrupoTecnologico = articuloM3.Clasificacion;
            }

            return this.NombreComercial(codigoArticulo, grupoTecnologico, subgrupoTecnologico, grupoProducto, descripcionArticulo);
        }

        public string NombreComercial(string codigoArticulo, string grupoTecnologico, string subgrupoTecnologico, string grupoProducto, string descripcionArticulo)
        {
            // A fresh ArticuloDescriptor is created per call, and this overload passes the five
            // values to it unchanged.
            ArticuloDescriptor descriptor = new ArticuloDescriptor();
            return descriptor.NombreComercial(codigoArticulo, grupoTecnologico, subgrupoTecnologico, grupoProducto, descripcionArticulo);
        }

        /// <summary>
        /// Delivery-note code for the article, computed by ArticuloDescriptor from the article code
        /// alone.
        /// </summary>
        public string CodigoArticuloAlbaran(string codigoArticulo)
        {
            ArticuloDescriptor descriptor = new ArticuloDescriptor();
            return descriptor.CodigoArticuloAlbaran(codigoArticulo);
        }

        /// <summary>
        /// Material cost of the article at a plant, using CosteDataProvider's default cost
        /// settings. Notes from the calculation come back through warnings rather than as part of
        /// the result.
        /// </summary>
        public decimal CosteMateriales(string codigoArticulo, short idPlanta, out string warnings)
        {
            var provider = new CosteDataProvider();
            return provider.CosteArticulo(codigoArticulo, idPlanta, out warnings);
        }

        /// <summary>
        /// Same cost calculation with every setting explicit: cost type, structure, an optional
        /// date, whether detail is used and an optional scrap percentage. All of them are forwarded
        /// as given to CosteDataProvider.
        /// </summary>
        public decimal CosteMateriales(string codigoArticulo, short idPlanta, string tipoCoste, string estructura, DateTime? fecha, bool usaDetalle, decimal? porcentajeMerma, out string warnings)
        {
            var provider = new CosteDataProvider();
            return provider.CosteArticulo(codigoArticulo, idPlanta, tipoCoste, estructura, fecha, usaDetalle, porcentajeMerma, out warnings);
        }

        /// <summary>
        /// Plant number assigned to the article, read through the plant repository. The
        /// one-argument CodigoArticuloInterno builds on this result.
        /// </summary>
        public short ObtenerPlanta(string codigoArticulo)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                return repo.Plantas.ObtenerPlantaArticulo(codigoArticulo);
            }
        }

        public string CodigoArticuloInterno(string idArticulo)
        {
            var planta = this.ObtenerPlanta(idArticulo);
            // The plant is padded to three digits to compare with the text Planta of the kit rows.
            // For example, plant 7 becomes "007" and plant 12 becomes "012".
            return CodigoArticuloInterno(idArticulo, planta.ToString("000"));
        }

        /// <summary>
        /// Maps an article to its internal article when a kit row exists for that article and
        /// plant.
        /// </summary>
        public string CodigoArticuloInterno(string idArticulo, string planta)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // If several kit rows share the same article and plant, only the first one is
                // used.
                var kit = repo.Articulos_KITs.Seleccionar(k => k.Articulo == idArticulo && k.Planta == planta).FirstOrDefault();
                if (kit != null)
                {
                    return kit.ArticuloInterno;
                }
                // Without a kit row the article code itself is returned, so articles that are not
                // kits map to themselves.
                return idArticulo;
            }
        }

        public IEnumerable<Articulo> GetFiltroArticulos(string filtro)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // The filter is matched as a substring of the id, the name or the description.
                // ToList reads the rows before the repository is disposed.
                return repo.Articulos.Seleccionar(a => a.IdArticulo.Contains(filtro) || a.Nombre.Contains(filtro) || a.Descripcion.Contains(filtro)).ToList();
            }
        }

        /// <summary>
        /// Same kind of search, but run against the M3 article source through the repository's
        /// SeleccionarM3.
        /// </summary>
        public IEnumerable<Articulo> GetFiltroArticulosM3(string filtro)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                return repo.Articulos.SeleccionarM3(filtro);
            }
        }

        public Articulo ObtenerArticulo(string idArticulo)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // Exact id match; null when no article has that id.
                return repo.Articulos.Seleccionar(a => a.IdArticulo == idArticulo).FirstOrDefault();
            }
        }

        /// <summary>
        /// Reads the article from M3 rather than from the local table; the four-argument
        /// NombreComercial relies on its Clasificacion.
        /// </summary>
        public Articulo ObtenerArticuloM3(string idArticulo)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                return repo.Articulos.ObtenerM3(idArticulo);
            }
        }

        /// <summary>
        /// Resolves a free-text pattern to one article, using the same substring rules as
        /// GetFiltroArticulos.
        /// </summary>
        public Articulo ObtenerArticuloPorPatron(string filtro)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                var list = repo.Articulos.Seleccionar(a => a.IdArticulo.Contains(filtro) || a.Nombre.Contains(filtro) || a.Descripcion.Contains(filtro));
                // Only a single, unambiguous match is returned. Zero or several matches give null.
                if (list.Count() == 1)
                {
                    return list.First();
                }

                return null;
            }
        }

        public Articulo ObtenerArticuloPorPatronM3(string filtro)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                var list = repo.Articulos.SeleccionarM3(filtro);
                // As in ObtenerArticuloPorPatron, a pattern that matches no M3 article or several
                // of them yields null.
                if (list.Count() == 1)
                {
                    return list.First();
                }

                return null;
            }
        }

        /// <summary>
        /// Selecciona el lote del artículo de M3 con los datos de FENREVIAShared
        /// </summary>
        /// <param name="lote">Filtro por lote</param>
        /// <returns>Datos del lote combinados</returns>
        public ArticuloLote ObtenerLoteM3(string idArticulo, string lote)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                return repo.Articulos.ObtenerLoteM3(idArticulo, lote);
            }
        }

        /// <summary>
        /// Selecciona los lotes del artículo de M3 con los datos de FENREVIAShared
        /// </summary>
        /// <param name="lote">Filtro por lote</param>
        /// <returns>Datos del lote combinados</returns>
        public IEnumerable<ArticuloLote> SeleccionarLotesM3(string idArticulo, string lote)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                return repo.Articulos.SeleccionarLotesM3(idArticulo, lote);
            }
        }

        /// <summary>
        /// Selecciona los grupos de producto
        /// </summary>
        /// <param name="filtro">Filtro por código y descripción</param>
        /// <returns>Datos de los grupos de producto</returns>
        public IEnumerable<vw_GrupoProducto> SeleccionarGrupoProducto(string filtro)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // Substring match on the product group code or on its description.
                return repo.GruposProducto.Seleccionar(g => g.GrupoProducto.Contains(filtro) || g.Descripcion.Contains(filtro));
            }
        }

        /// <summary>
        /// Obtiene el grupo de producto
        /// </summary>
        /// <param name="grupoProducto">Código de grupo de producto</param>
        /// <returns>Datos del grupos de producto</returns>
        public vw_GrupoProducto ObtenerGrupoArticulo(string grupoProducto)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // Exact code match; null when the product group does not exist.
                return repo.GruposProducto.Seleccionar(g => g.GrupoProducto == grupoProducto).FirstOrDefault();
            }
        }

        /// <summary>
        /// Selecciona los grupo tecnológico
        /// </summary>
        /// <param name="filtro">Filtro por código y descripción</param>
        /// <returns>Datos del grupo tecnológico</returns>
        public IEnumerable<vw_GrupoTecnologico> SeleccionarGrupoTecnologico(string filtro)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // Substring match on the technology group code or on its description.
                return repo.GruposTecnologicos.Seleccionar(g => g.GrupoTecnologico.Contains(filtro) || g.Descripcion.Contains(filtro));
            }
        }

        /// <summary>
        /// Obtiene el grupo tecnológico
        /// </summary>
        /// <param name="grupoTecnologico">Grupo tecnológico</param>
        /// <returns>Datos del grupo tecnológico</returns>
        public vw_GrupoTecnologico ObtenerGrupoTecnologico(string grupoTecnologico)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // Exact code match; null when the technology group does not exist.
                return repo.GruposTecnologicos.Seleccionar(g => g.GrupoTecnologico == grupoTecnologico).FirstOrDefault();
            }
        }
    }
}
