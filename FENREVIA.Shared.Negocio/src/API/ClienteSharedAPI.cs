/*
 * Queries customers through a short-lived RepositorioManager, with each public method opening its
 * own FENREVIASharedEntities context and disposing it before returning. The pattern search, the
 * exact lookup and the unique-pattern lookup pass their base query through AplicarFiltroComun,
 * which narrows by group versus plain customer and by permitted assistants. Results are
 * materialized with ToList, First or FirstOrDefault inside the using block, so enumeration
 * finishes before the context is disposed.
 */
using FENREVIA.Shared.Negocio.Datos;
using FENREVIA.Shared.Negocio.Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENREVIA.Shared.Negocio.API
{
    public class ClienteSharedAPI
    {
        public IEnumerable<Cliente> GetFiltroClientes(string filtro, bool verGrupoClientes, bool verClientes, List<string> asistentesPermitidas)
        {
            using (var manager = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // Matches the text anywhere in the id or the name, and only records with Estado
                // below 90 qualify.
                var list = manager.Clientes.Seleccionar(c => c.Estado < 90 &&
                                                             (c.IdCliente.Contains(filtro) || c.Nombre.Contains(filtro)));

                list = AplicarFiltroComun(list,verGrupoClientes,verClientes,asistentesPermitidas);
                return list.ToList();
            }
        }

        public Cliente ObtenerCliente(string idCliente, bool verGrupoClientes, bool verClientes,
            List<string> asistentesPermitidas = null)
        {
            using (var manager = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // Unlike the pattern searches, the exact id lookup applies no Estado limit.
                var list = manager.Clientes.Seleccionar(c => c.IdCliente == idCliente);

                list = AplicarFiltroComun(list, verGrupoClientes, verClientes, asistentesPermitidas);
                return list.FirstOrDefault();
            }
        }

        public Cliente ObtenerClientePatron(string filtro, bool verGrupoClientes, bool verClientes, List<string> asistentesPermitidas)
        {
            using (var manager = new RepositorioManager(new FENREVIASharedEntities()))
            {
                var list = manager.Clientes.Seleccionar(c => c.Estado < 90 &&
                                                             (c.IdCliente.Contains(filtro) || c.Nombre.Contains(filtro)));

                list = AplicarFiltroComun(list, verGrupoClientes, verClientes, asistentesPermitidas);

                // Returns a customer only when the pattern is unambiguous. With filtro "12"
                // matching ids C120 and C312, Count is 2 and null is returned. Count and First
                // each enumerate the query separately.
                if (list.Count() == 1)
                {
                    return list.First();
                }
                return null;
            }
        }

        public IEnumerable<Cliente> SeleccionarClientesGrupo(string grupo)
        {
            using (var manager = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // Materialized before the context is disposed; no assistant or group-type filter
                // is applied here.
                return manager.Clientes.Seleccionar(c => c.Grupo == grupo && c.Estado < 90).ToList();
            }
        }

        /// <summary>
        /// Ids starting with "G" are treated as customer groups. With both flags false, the two
        /// filters exclude every record and the result is empty.
        /// </summary>
        private IEnumerable<Cliente> AplicarFiltroComun(IEnumerable<Cliente> list, bool verGrupoClientes, bool verClientes,
            List<string> asistentesPermitidas)
        {
            if (!verGrupoClientes)
            {
                list = list.Where(c => !c.IdCliente.StartsWith("G"));
            }

            if (!verClientes)
            {
                list = list.Where(c => c.IdCliente.StartsWith("G"));
            }

            // A null or empty assistant list disables this filter. Otherwise a group with no
            // assistant passes, as does any record whose trimmed IdAsistente is in the list. For
            // example, the list {"A1"} keeps IdAsistente "A1  " but drops a plain customer whose
            // assistant is blank.
            if (asistentesPermitidas != null && asistentesPermitidas.Count > 0)
            {
                list = list.Where(c => (c.IdCliente.StartsWith("G") && String.IsNullOrWhiteSpace(c.IdAsistente)) || 
                                        (c.IdAsistente != null && asistentesPermitidas.Contains(c.IdAsistente.Trim())));
            }
            return list;
        }
        
    }
}
