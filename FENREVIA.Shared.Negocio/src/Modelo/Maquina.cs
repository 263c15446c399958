/*
 * Machine record with work centre, phase and subphase; IdPlanta is nullable, so a machine may have
 * no plant.
 */
using System;

namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class Maquina
    {
        public string IdMaquina { get; set; }
        public string CentroTrabajo { get; set; }
        public Nullable<short> IdPlanta { get; set; } 
        public string Fase { get; set; }
        public string Subfase { get; set; }
    }
}
