/*
 * Reads clients through an Entity Framework context owned by the repository instance, by key or by
 * filter. Filtered results come back in IdCliente order, as a query not yet run.
 */
using System;
using System.Data.Entity;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.Shared.Common;

namespace FENREVIA.DT.Negocio.Datos
{
    class ClienteRepositorio : IClienteRepositorio
    {
        DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public Cliente Obtener(string id)
        {
            return dbContext.Clientes.Find(id);
        }

        public IQueryable<Cliente> Seleccionar(System.Linq.Expressions.Expression<Func<Cliente, bool>> predicate)
        {
            return dbContext.Clientes.Where(predicate).OrderBy(a => a.IdCliente);
        }
    }
}
