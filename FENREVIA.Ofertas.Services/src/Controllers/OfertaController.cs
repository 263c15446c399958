/*
 * Serves offers: the offers for a client and article, the lines of one offer, the prices of one
 * line, and sending an offer by mail through EnviarMailAPI. Each lookup answers 404 when the API
 * returns null. Errors are logged with the ids involved and returned as a 500 that carries the
 * exception.
 */
using FENREVIA.Ofertas.Negocio.API;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Ofertas.Services.Datos;
using FENREVIA.Ofertas.Services.Models;
using FENREVIA.Shared.Common;
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace FENREVIA.Ofertas.Services.Controllers
{
    [RoutePrefix("Oferta")]
    public class OfertaController : ApiController
    {
        /// <summary>
        /// The client and the article come in the POST body rather than the URL.
        /// </summary>
        [Route("Ofertas")]
        [HttpPost]
        public IHttpActionResult Ofertas([FromBody]ParametrosOferta parametros)
        {
            //obtenemos las ofertas para un artículo 
            OfertaAPI apiOferta = new OfertaAPI();
            try
            {
                var ofertasCliente = apiOferta.SeleccionarOfertasWeb(parametros.Cliente, parametros.Articulo);
                if (ofertasCliente == null)
                {
                    return NotFound();
                }
                return Ok(ofertasCliente);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Error Service Ofertas/{0}/{1}", parametros?.Cliente, parametros?.Articulo), ex);

                return InternalServerError(ex);
            }

        }

        /// <summary>
        /// Returns the lines of the offer whose id is given in the URL.
        /// </summary>
        [Route("Lineas/{idOferta}")]
        [HttpGet]
        public IHttpActionResult LineasOferta(int idOferta)
        {
            OfertaAPI apiOferta = new OfertaAPI();

            try
            {
                var lineasOferta = apiOferta.SeleccionarLineasOfertaWeb(idOferta);
                if (lineasOferta == null)
                {
                    return NotFound();
                }
                return Ok(lineasOferta);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Error Service LineasOferta/{0}", idOferta), ex);

                return InternalServerError(ex);
            }
        }

        [Route("Precios/{idLineaOferta}")]
        [HttpGet]
        public IHttpActionResult PreciosLineaOferta(int idLineaOferta)
        {
            OfertaAPI apiOferta = new OfertaAPI();

            try
            {
                var linea = apiOferta.ObtenerLineaOferta(idLineaOferta);
                if (linea == null)
                {
                    return NotFound();
                }
                // Prices are keyed by IdEscaladoKg and sorted in ascending order; the pairs (1000,
                // 2.1) and (250, 2.4) come out as 250 first, then 1000. Two prices with the same
                // IdEscaladoKg make ToDictionary throw, which ends in the 500 branch.
                var preciosOferta = linea.OfertaLineaPrecios.ToDictionary(p => p.IdEscaladoKg, p => p.Valor).OrderBy(p => p.Key).ToList();

                return Ok(preciosOferta);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Error Service PreciosLineaOferta/{0}", idLineaOferta), ex);

                return InternalServerError(ex);
            }
        }

        [Route("MailOferta")]
        [HttpPost]
        public IHttpActionResult EnviarMail([FromBody]EnvioMail mail)
        {
            try
            {
                var apiEnvioMail = new EnviarMailAPI();

                // Envio returns false when no offer has that id, and that case maps to 404 here.
                if (apiEnvioMail.Envio(mail))
                {
                    return Ok();
                }
                return NotFound();

            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Error Enviando ofertas {0} ", mail.IdOferta), ex);

                return InternalServerError(ex);
            }
        }
    }
}
