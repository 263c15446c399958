/*
 * Front door for the price calculator. Each public method creates a fresh CalculadoraDataProvider,
 * awaits its matching HTTP call and returns the result unchanged. No state is kept between calls,
 * so the methods can run in any order. A null result means the service answered with a non-success
 * status.
 */
using FENREVIA.OfertasAPP.Negocio.Data;
using FENREVIA.OfertasAPP.Negocio.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENREVIA.OfertasAPP.Negocio.API
{
    public class CalculadoraAPI
    {
        /// <summary>
        /// Returns the pairs the service computes for these parameters, each a short key with a
        /// decimal value, or null when the POST is not accepted.
        /// </summary>
        public async Task<List<KeyValuePair<Int16, decimal>>> ObtenerPrecio(ParametrosCalculoPrecio parametro)
        {
            CalculadoraDataProvider dataProvider = new CalculadoraDataProvider();
            return await dataProvider.GetPrecio(parametro);
        }

        public async Task<List<Model.Negocio>> ObtenerNegocios()
        {
            CalculadoraDataProvider dataProvider = new CalculadoraDataProvider();
            return await dataProvider.GetNegocios();
        }

        public async Task<List<Polimero>> ObtenerPolimeros()
        {
            CalculadoraDataProvider dataProvider = new CalculadoraDataProvider();
            return await dataProvider.GetPolimeros();
        }

        /// <summary>
        /// idNegocio is passed straight through and ends up as a path segment, so only the
        /// aplicaciones of that Negocio are fetched.
        /// </summary>
        public async Task<List<Aplicacion>> ObtenerAplicaciones(Int16 idNegocio)
        {
            CalculadoraDataProvider dataProvider = new CalculadoraDataProvider();
            return await dataProvider.GetAplicaciones(idNegocio);
        }

        public async Task<List<Moneda>> ObtenerDivisas()
        {
            CalculadoraDataProvider dataProvider = new CalculadoraDataProvider();
            return await dataProvider.GetDivisas();
        }
    }
}
