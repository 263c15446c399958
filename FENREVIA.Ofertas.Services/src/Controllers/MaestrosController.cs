/*
 * Serves master lists as plain identifier lists. Maestros/Articulos returns article ids and
 * Maestros/Clientes returns client ids, each read through the shared APIs with an empty filter
 * string. A null result answers 404, and any exception is logged and rethrown as a bare 500.
 */
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Negocio.API;
using FENREVIA.Shared.Negocio.Modelo;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace FENREVIA.Ofertas.Services.Controllers
{
    [RoutePrefix("Maestros")]
    public class MaestrosController : ApiController
    {
        [Route("Articulos")]
        [HttpGet]
        public IHttpActionResult CargarArticulos()
        {
            try
            {
                var apiArticulo = new ArticuloSharedAPI();
                // The projection below sends only the IdArticulo of each record to the client and
                // drops every other field.
                var listaArticulos = apiArticulo.GetFiltroArticulos(string.Empty);
                if (listaArticulos != null)
                {
                    return Ok(listaArticulos.Select(a => a.IdArticulo).ToList());
                }
                else
                {
                    return NotFound();

                }

            }
            catch (Exception ex)
            {
                Logger.Error("Cargando Articulos", ex);
                throw new HttpResponseException(HttpStatusCode.InternalServerError);
            }
        }

        [Route("Clientes")]
        [HttpGet]
        public IHttpActionResult CargarClientes()
        {
            try
            {
                var apiCliente = new ClienteSharedAPI();
                // The flags and the null argument are passed on as they stand; only the IdCliente
                // of each result is returned.
                var listaClientes = apiCliente.GetFiltroClientes(string.Empty, false, true, null);
                
                if (listaClientes != null)
                {
                    return Ok(listaClientes.Select(c => c.IdCliente).ToList());
                }
                else
                {
                    return NotFound();

                }

            }
            catch (Exception ex)
            {
                Logger.Error("Cargando Clientes", ex);
                throw new HttpResponseException(HttpStatusCode.InternalServerError);
            }
        }
    }
}
