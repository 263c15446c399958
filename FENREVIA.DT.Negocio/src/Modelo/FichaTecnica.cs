/*
 * Plain data class keyed by IdFichaTecnica that ties an article (IdArticulo) and a plant
 * (IdPlanta) to text fields, boolean flags and optional numeric values. It has no behaviour and no
 * navigation properties.
 */
using System;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class FichaTecnica
    {
        public int IdFichaTecnica { get; set; }
        public string IdArticulo { get; set; }
        public short IdPlanta { get; set; }
        public string Carrier { get; set; }
        public string Color { get; set; }
        public bool MetalPesado { get; set; }
        public bool EN71 { get; set; }
        public bool Envases { get; set; }
        public bool UsoAlimentario { get; set; }
        public bool SolidezIntemperie { get; set; }
        /// <summary>
        /// SolidezLuz, Temperatura and the three IdAditivo values may be null, unlike the bool
        /// flags, which default to false.
        /// </summary>
        public Nullable<short> SolidezLuz { get; set; }
        public Nullable<int> Temperatura { get; set; }
        public string Dosificacion { get; set; }
        public string Material { get; set; }
        public string IdGrupoTecnologico { get; set; }
        public bool Blanco { get; set; }
        public string RAL { get; set; }
        public bool Bloqueado { get; set; }
        public Nullable<short> IdAditivo1 { get; set; }
        public Nullable<short> IdAditivo2 { get; set; }
        public Nullable<short> IdAditivo3 { get; set; }
        public bool Dialirides { get; set; }
    }
}
