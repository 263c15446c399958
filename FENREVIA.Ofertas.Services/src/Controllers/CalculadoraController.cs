/*
 * Exposes the price calculator over HTTP. Calcular copies the posted request into a
 * ParametrosCalculoPrecio and passes it to CalculoAPI. The GET actions load the lookup lists a
 * client needs to fill that request: businesses, polymers, applications for one business, and
 * currencies. Each list action maps the source items into the small models under Models and
 * answers 404 when the source returns null. Every action creates its API objects on each call, so
 * no state is shared between requests. Most failures are logged through Logger before a 500 is
 * returned.
 */
using FENREVIA.Ofertas.Negocio;
using FENREVIA.Ofertas.Negocio.API;
using FENREVIA.Ofertas.Services.Models;
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Negocio.API;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace FENREVIA.Ofertas.Services.Controllers
{
    /// <summary>
    /// All routes below sit under this prefix; for example, POST Calculadora/Calcular reaches the
    /// first action.
    /// </summary>
    [RoutePrefix("Calculadora")]
    public class CalculadoraController : ApiController
    {
        /// <summary>
        /// Prices one article from the posted parameters and answers with only the recommended
        /// prices, as key/value pairs sorted by key.
        /// </summary>
        [Route("Calcular")]
        [HttpPost]
        public IHttpActionResult Calcular([FromBody]ParametrosCalculo parametros)
        {
            try
            {
                var wsParametrosPrecio = new ParametrosCalculoPrecio();
                // A null article id becomes an empty string, so the branch below treats null and
                // empty the same way and picks the new-article calculation.
                wsParametrosPrecio.IdArticulo = parametros.IdArticulo != null ? parametros.IdArticulo : string.Empty;
                wsParametrosPrecio.IdAplicacion = parametros.IdAplicacion;
                wsParametrosPrecio.IdNegocio = parametros.IdNegocio;
                wsParametrosPrecio.IdPolimero = parametros.IdPolimero;
                wsParametrosPrecio.Moneda = parametros.Moneda;
                wsParametrosPrecio.MonedaValorCambio = parametros.MonedaValorCambio;

                CalculoAPI apiCalculo = new CalculoAPI();
                Negocio.Modelo.DatosPrecioCalculado datosCalculado = null;

                // Si el artículo ya existe en nuestro sistema, buscaremos el precio más bajo para el coste y lo ganado
                if (!String.IsNullOrEmpty(wsParametrosPrecio.IdArticulo))
                {
                    ArticuloSharedAPI apiArticulo = new ArticuloSharedAPI();
                    // The plant is looked up only for an existing article; the new-article path
                    // leaves IdPlanta unset.
                    wsParametrosPrecio.IdPlanta = apiArticulo.ObtenerPlanta(wsParametrosPrecio.IdArticulo);
                    datosCalculado = apiCalculo.CalcularPrecios(wsParametrosPrecio);
                }
                else // Para el alta de artículos, haremos un cálculo con el coste y el ganado
                {
                    // Only this path reads the posted Coste; the existing-article branch never
                    // uses it.
                    datosCalculado = apiCalculo.CalcularPrecios(wsParametrosPrecio, parametros.Coste, null);
                }

                if (datosCalculado != null)
                {
                    // Sorting by key gives a stable order: if the keys are 500 and 100, the
                    // response lists 100 first and then 500. The rest of the calculated data is
                    // not sent.
                    return Ok(datosCalculado.Recomendado.OrderBy(p => p.Key).ToList());
                }
                else
                {
                    return NotFound();
                }
            }
            catch (Exception ex)
            {
                // The null-conditional keeps the log call from throwing again when the body was
                // missing, so the original error is still recorded.
                Logger.Error(string.Format("Calcular/{0}", parametros?.IdArticulo), ex);

                // The exception is passed into the 500 result here, while the list actions throw a
                // bare 500 instead.
                return InternalServerError(ex);
            }
        }

        /// <summary>
        /// Returns every business as an id and description pair.
        /// </summary>
        [Route("Negocios")]
        [HttpGet]
        public IHttpActionResult CargarNegocios()
        {
            try
            {
                NegocioAPI apiNegocio = new NegocioAPI();

                var listaNegocios = apiNegocio.ObtenerNegocios();
                if (listaNegocios != null)
                {
                    var lstWsNegocios = new List<Models.Negocio>();
                    foreach (var negocio in listaNegocios)
                    {
                        var wsNegocio = new Models.Negocio();
                        wsNegocio.IdNegocio = negocio.IdNegocio;
                        wsNegocio.Descripcion = negocio.Descripcion;
                        lstWsNegocios.Add(wsNegocio);
                    }
                    return Ok(lstWsNegocios);
                }
                else
                {
                    return NotFound();

                }

            }
            catch (Exception ex)
            {
                Logger.Error("Cargando Negocios", ex);
                // Throwing HttpResponseException with only a status code gives a 500 with an empty
                // body, unlike Calcular.
                throw new HttpResponseException(HttpStatusCode.InternalServerError);

            }
        }

        [Route("Polimeros")]
        [HttpGet]
        public IHttpActionResult CargarPolimeros()
        {
            try
            {
                CalculoAPI apiCalculo = new CalculoAPI();

                var listaPolimeros = apiCalculo.ObtenerPolimeros();

                if (listaPolimeros != null)
                {
                    var lstWsPolimeros = new List<Polimero>();
                    foreach (var polimero in listaPolimeros)
                    {
                        var wsPolimero = new Polimero();
                        wsPolimero.IdPolimero = polimero.IdPolimero;
                        wsPolimero.Descripcion = polimero.Descripcion;
                        lstWsPolimeros.Add(wsPolimero);
                    }
                    return Ok(lstWsPolimeros);
                }
                else
                {
                    return NotFound();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Cargando Polimeros", ex);
                throw new HttpResponseException(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// idNegocio is bound from the URL segment. A value that can't be read as a short is
        /// rejected by Web API before this body runs.
        /// </summary>
        [Route("Aplicaciones/{idNegocio}")]
        [HttpGet]
        public IHttpActionResult CargarAplicaciones(short idNegocio)
        {
            try
            {
                CalculoAPI apiCalculo = new CalculoAPI();
                var listaAplicacion = apiCalculo.ObtenerAplicaciones(idNegocio);
                if (listaAplicacion != null)
                {
                    var lstWsAplicaciones = new List<Aplicacion>();
                    foreach (var aplicacion in listaAplicacion)
                    {
                        var wsAplicacion = new Aplicacion();
                        wsAplicacion.IdAplicacion = aplicacion.IdAplicacion;
                        wsAplicacion.IdNegocio = aplicacion.IdNegocio;
                        wsAplicacion.Descripcion = aplicacion.Descripcion;
                        lstWsAplicaciones.Add(wsAplicacion);
                    }
                    return Ok(lstWsAplicaciones);
                }
                else
                {
                    return NotFound();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Cargando Aplicaciones", ex);
                throw new HttpResponseException(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Currencies with their exchange rates; ValorCambio stays nullable, as the source gives
        /// it.
        /// </summary>
        [Route("Divisas")]
        [HttpGet]
        public IHttpActionResult CargarDivisas()
        {
            try
            {
                var apiDivisas = new DivisaSharedAPI();
                var listaDivisas = apiDivisas.ObtenerDivisas();
                if (listaDivisas != null)
                {
                    var lstWsDivisas = new List<Moneda>();
                    foreach (var divisa in listaDivisas)
                    {
                        var wsDivisa = new Moneda();
                        wsDivisa.Divisa = divisa.Divisa;
                        wsDivisa.ValorCambio = divisa.ValorCambio;
                        lstWsDivisas.Add(wsDivisa);
                    }
                    return Ok(lstWsDivisas);
                }
                else
                {
                    return NotFound();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Cargando Divisas", ex);
                throw new HttpResponseException(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Runs one calculation with fixed parameters and a cost of 1. It returns the whole result
        /// object, unlike Calcular, which returns only the sorted Recomendado pairs.
        /// </summary>
        [Route("Encurso")]
        [HttpGet]
        public IHttpActionResult FabricacionesEnCurso()
        {
            try
            {
                ParametrosCalculoPrecio wsParametrosPrecio = new ParametrosCalculoPrecio();
                wsParametrosPrecio.IdArticulo = "";
                wsParametrosPrecio.IdAplicacion = 2;
                wsParametrosPrecio.IdPolimero = 1;
                wsParametrosPrecio.IdPlanta = 7;
                wsParametrosPrecio.IdNegocio = 1;
                wsParametrosPrecio.Moneda = "EUR";
                wsParametrosPrecio.MonedaValorCambio = 1;

                CalculoAPI apiCalculo = new CalculoAPI();

                // The null third argument matches the new-article path in Calcular.
                var datosCalculado = apiCalculo.CalcularPrecios(wsParametrosPrecio, 1, null);

                if (datosCalculado != null)
                {
                    return Ok(datosCalculado);
                }
                else
                {
                    return NotFound();

                }
            }
            catch (Exception ex)
            {
                // Unlike the other actions, this one logs nothing before returning the 500.
                return InternalServerError(ex);

            }
        }


    }
}
