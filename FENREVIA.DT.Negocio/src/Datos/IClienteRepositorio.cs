/*
 * Gets one client by string id, or an IQueryable filtered by an expression predicate; nothing here
 * writes data.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Clients, read only.
    /// </summary>
    public interface IClienteRepositorio
    {
        Cliente Obtener(string id);
        IQueryable<Cliente> Seleccionar(Expression<Func<Cliente, bool>> predicate);
    }
}
