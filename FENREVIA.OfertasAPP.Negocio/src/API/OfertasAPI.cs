/*
 * Entry point for offers. Each method builds its own OfertasDataProvider and forwards the call, so
 * no state is shared. Ids returned by one call feed the next: Oferta.IdOferta goes to
 * ObtenerLineasOferta, and LineaOferta.IdLineaOferta goes to ObtenerPrecio.
 */
using FENREVIA.OfertasAPP.Negocio.Data;
using FENREVIA.OfertasAPP.Negocio.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FENREVIA.Ofertas.Services.Models;

namespace FENREVIA.OfertasAPP.Negocio.API
{
    public class OfertasAPI
    {
        public async Task<List<Oferta>> ObtenerOfertas(ParametrosOferta parametro)
        {
            OfertasDataProvider dataProvider = new OfertasDataProvider();
            return await dataProvider.GetOfertas(parametro);
        }

        public async Task<List<LineaOferta>> ObtenerLineasOferta(int idOferta)
        {
            OfertasDataProvider dataProvider = new OfertasDataProvider();
            return await dataProvider.GetLineasOferta(idOferta);
        }

        public async Task<List<KeyValuePair<Int16, decimal>>> ObtenerPrecio(int idLineaOferta)
        {
            OfertasDataProvider dataProvider = new OfertasDataProvider();
            return await dataProvider.GetPreciosLineaOferta(idLineaOferta);
        }

        /// <summary>
        /// The result is true only when the service answers the mail request with a success status;
        /// the response body is never read.
        /// </summary>
        public async Task<bool> EnviarMail(int idOferta, List<string> articulos, string destinatario)
        {
            OfertasDataProvider dataProvider = new OfertasDataProvider();
            return await dataProvider.EnviarMail(idOferta, articulos, destinatario);
        }
    }
}
