/*
 * Flat result row for a plastic article's sheet. It holds identity and group texts, up to three
 * additive names as strings, and flags named as on FichaTecnica, except that Blanco and
 * SolidezIntemperie become EsBlanco and TieneSolidezIntemperie.
 */
using System;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_FichaTecnicaPlasticoReport_Result
    {
        public string IdArticuloInterno { get; set; }
        public string Aditivo1 { get; set; }
        public string Aditivo2 { get; set; }
        public string Aditivo3 { get; set; }
        public string Carrier { get; set; }
        public string DescripcionArticulo { get; set; }
        public string GrupoTecnologico { get; set; }
        public string Dosificacion { get; set; }
        public string Material { get; set; }
        public string GrupoProducto { get; set; }
        public bool EN71 { get; set; }
        public bool Envases { get; set; }
        public bool EsBlanco { get; set; }
        public bool MetalPesado { get; set; }
        public string RAL { get; set; }
        /// <summary>
        /// SolidezLuz and Temperatura are nullable, with the same types as on FichaTecnica: short?
        /// and int?.
        /// </summary>
        public Nullable<short> SolidezLuz { get; set; }
        public Nullable<int> Temperatura { get; set; }
        public bool TieneSolidezIntemperie { get; set; }
        public bool UsoAlimentario { get; set; }
        public bool Dialirides { get; set; }
    }
}
