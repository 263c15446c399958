/*
 * Flat result row with the same substance flags, colour, temperature and toxicity fields as
 * HojaSeguridad. It carries article and group descriptions in place of those ids, while IdPlanta
 * stays a short id.
 */
using System;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_HojaSeguridadReport_Result
    {
        public string IdArticuloInterno { get; set; }
        public string Carrier { get; set; }
        public string DescripcionArticulo { get; set; }
        public string GrupoTecnologico { get; set; }
        public string GrupoProducto { get; set; }
        public string Color { get; set; }
        public bool Cadmio { get; set; }
        public bool Cromo { get; set; }
        public bool MetalPesado { get; set; }
        public bool PCB { get; set; }
        /// <summary>
        /// Both values are int? and may be null.
        /// </summary>
        public Nullable<int> Temperatura { get; set; }
        public Nullable<int> ToxicidadPigmento { get; set; }
        public bool Dialirides { get; set; }
        public bool SVHC { get; set; }
        public bool Ftalatos { get; set; }
        public bool Bisfenol { get; set; }
        public short IdPlanta { get; set; }
    }
}
