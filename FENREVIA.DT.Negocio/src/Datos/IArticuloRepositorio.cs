using System;
using System.Linq;
using System.Linq.Expressions;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Articles, their fibre and plastic data, internal (kit) code and plant.
    /// </summary>
    public interface IArticuloRepositorio
    {
        Articulo Obtener(string id);
        Articulo ObtenerDT(string id);
        string ObtenerArticuloInterno(string id);
        IQueryable<Articulo> Seleccionar(Expression<Func<Articulo, bool>> predicate);
        short ObtenerPlantaArticulo(string idArticulo);
    }
}
