/*
 * Supplier record with code, description, numeric type and state, country, an evaluable flag and a
 * Cliente string.
 */
using System;

namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class vw_Proveedor
    {
        public string Proveedor { get; set; }
        public string Descripcion { get; set; }
        public short TipoProveedor { get; set; }
        public short Estado { get; set; }
        public string Pais { get; set; }
        public Boolean Evaluable { get; set; }
        public string Cliente { get; set; }
    }
}
