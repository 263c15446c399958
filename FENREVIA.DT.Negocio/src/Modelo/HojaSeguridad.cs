/*
 * Entity keyed by IdHojaSeguridad. It links an article and a plant to colour, temperature,
 * toxicity and a set of boolean substance flags, and reaches its CAS entries through
 * HojaSeguridad_CAS rows.
 */
using System;
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class HojaSeguridad
    {
        public HojaSeguridad()
        {
            // The collection starts as an empty HashSet, so links can be added without first
            // checking for null.
            this.HojaSeguridad_CAS = new HashSet<HojaSeguridad_CAS>();
        }

        public int IdHojaSeguridad { get; set; }
        public string IdArticulo { get; set; }
        public short IdPlanta { get; set; }
        public string Carrier { get; set; }
        public string Color { get; set; }
        public bool MetalPesado { get; set; }
        public Nullable<int> Temperatura { get; set; }
        public Nullable<int> ToxicidadPigmento { get; set; }
        public bool Dialirides { get; set; }
        public string IdGrupoTecnologico { get; set; }
        public bool Cadmio { get; set; }
        public bool Cromo { get; set; }
        public bool PCB { get; set; }
        public bool SVHC { get; set; }
        public bool Ftalatos { get; set; }
        public bool Bisfenol { get; set; }
    
        public virtual ICollection<HojaSeguridad_CAS> HojaSeguridad_CAS { get; set; }
    }
}
