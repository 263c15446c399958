/*
 * Looks up suppliers in the shared repository, by a substring of the code or description for
 * searches and by exact code for a single supplier.
 */
using FENREVIA.Shared.Negocio.Datos;
using FENREVIA.Shared.Negocio.Modelo;
using System.Collections.Generic;
using System.Linq;

namespace FENREVIA.Shared.Negocio.API
{
    public class ProveedorSharedAPI
    {
        public IEnumerable<vw_Proveedor> GetFiltroProveedor(string filtro)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                return repo.Proveedores.Seleccionar(p => p.Proveedor.Contains(filtro) || p.Descripcion.Contains(filtro)).ToList();
            }
        }

        public vw_Proveedor ObtenerProveedor(string idProveedor)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // Returns null when no supplier has that code.
                return repo.Proveedores.Seleccionar(p => p.Proveedor == idProveedor).FirstOrDefault();
            }
        }
    }
}
