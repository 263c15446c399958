/*
 * Exposes the article and customer lists as plain strings. Each call builds a new
 * MaestrosDataProvider and returns its GET result as is, which is null on a non-success status.
 */
using FENREVIA.OfertasAPP.Negocio.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENREVIA.OfertasAPP.Negocio.API
{
    public class MaestrosAPI
    {
        public async Task<List<String>> ObtenerArticulos()
        {
            MaestrosDataProvider dataProvider = new MaestrosDataProvider();
            return await dataProvider.GetArticulos();
        }

        public async Task<List<String>> ObtenerClientes()
        {
            MaestrosDataProvider dataProvider = new MaestrosDataProvider();
            return await dataProvider.GetClientes();
        }

    }
}
