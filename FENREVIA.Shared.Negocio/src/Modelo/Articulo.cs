/*
 * Article record read through the Articulos set, holding identifier, texts, colour and several
 * classification codes, all as strings. KIT is the one boolean.
 */
using System;

namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class Articulo
    {
        public string IdArticulo { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Color { get; set; }
        public string TipoArticulo { get; set; }
        public string GrupoProducto { get; set; }
        public string GrupoArticulo { get; set; }
        public string GrupoTecnologico { get; set; }
        public string Clasificacion { get; set; }
        public string TipoProducto { get; set; }
        public string Catalogo { get; set; }
        public Boolean KIT { get; set; }
    }
}
