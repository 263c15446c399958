/*
 * Checks the client filters of ClienteSharedAPI and the supplier lookups of ProveedorSharedAPI
 * against rows inserted after the base cleanup. Three clients belong to group GT10G1, which is
 * itself a client. T10C3 has estado 90 and is absent from every list asserted here. Client T10C1's
 * assistant is stored with a trailing space.
 */
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Shared.Negocio.API;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Shared.Negocio.Tests
{
    [TestClass]
    public class ClienteBaseDatosTests : PruebaBaseDatos
    {
        private readonly ClienteSharedAPI api = new ClienteSharedAPI();

        [TestInitialize]
        public void Clientes()
        {
            Ejecutar(@"INSERT INTO shared.cliente (idcliente, nombre, estado, idasistente, grupo) VALUES
                       ('T10C1', 'Plasticos Uno', 0, 'T10A1 ', 'GT10G1'), ('T10C2', 'Plasticos Dos', 10, 'T10A2', 'GT10G1'),
                       ('T10C3', 'Baja', 90, 'T10A1', 'GT10G1'), ('GT10G1', 'Grupo Plasticos', 0, NULL, NULL)");
        }

        /// <summary>
        /// Sorting the ids makes the assertions independent of the order the API returns.
        /// </summary>
        private static List<string> Ids(IEnumerable<Modelo.Cliente> clientes)
        {
            return clientes.Select(c => c.IdCliente).OrderBy(c => c).ToList();
        }

        [TestMethod]
        public void FiltroDeClientes()
        {
            // With both flags true, the group and the two active clients match, but T10C3 (estado
            // 90) does not.
            CollectionAssert.AreEqual(new[] { "GT10G1", "T10C1", "T10C2" }, Ids(api.GetFiltroClientes("T10", true, true, null)));
            Assert.AreEqual("Plasticos Dos", api.ObtenerCliente("T10C2", true, true, null).Nombre);
            Assert.AreEqual("T10C2", api.ObtenerClientePatron("Plasticos Dos", true, true, null).IdCliente);
            // "Plasticos" matches several names, including the group's, so the pattern lookup
            // returns null.
            Assert.IsNull(api.ObtenerClientePatron("Plasticos", true, true, null));
            CollectionAssert.AreEqual(new[] { "T10C1", "T10C2" }, Ids(api.SeleccionarClientesGrupo("GT10G1")));
        }

        [TestMethod]
        public void FiltrosDeGruposYAsistentes()
        {
            // The second flag alone keeps the member clients and drops the group; an empty
            // assistant list restricts nothing.
            CollectionAssert.AreEqual(new[] { "T10C1", "T10C2" }, Ids(api.GetFiltroClientes("T10", false, true, new List<string>())));
            // The first flag alone keeps only the group.
            CollectionAssert.AreEqual(new[] { "GT10G1" }, Ids(api.GetFiltroClientes("T10", true, false, null)));
            // Limiting to T10A1 keeps T10C1 despite its stored 'T10A1 ', and keeps the group,
            // whose assistant is null; T10C2 (assistant T10A2) is excluded.
            CollectionAssert.AreEqual(new[] { "GT10G1", "T10C1" }, Ids(api.GetFiltroClientes("T10", true, true, new List<string> { "T10A1" })));
            // A client outside the allowed assistants is not found.
            Assert.IsNull(api.ObtenerCliente("T10C2", true, true, new List<string> { "T10A1" }));
        }

        [TestMethod]
        public void Proveedores()
        {
            Ejecutar("INSERT INTO m3.proveedor VALUES ('T10V1', 'Resinas', 1, 20, 'ES', true, 'T10C1'), ('T10V2', 'Pigmentos', 2, 20, 'FR', false, NULL)");

            var api = new ProveedorSharedAPI();
            CollectionAssert.AreEquivalent(new[] { "T10V1", "T10V2" }, api.GetFiltroProveedor("T10V").Select(p => p.Proveedor).ToList());
            var proveedor = api.ObtenerProveedor("T10V1");
            Assert.IsTrue(proveedor.Evaluable);
            Assert.AreEqual("T10C1", proveedor.Cliente);
            // A partial code finds no supplier.
            Assert.IsNull(api.ObtenerProveedor("T10V"));
        }
    }
}
