/*
 * Holds the outcome of CalculadoraPermisos. A null user, and an administrator, keep the
 * constructor's empty lists, and a null user also keeps Castellano.
 */
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Shared.Common.Enums;



namespace FENREVIA.Shared.Negocio
{
    public class PermisosAccesoInfo
    {
        public PermisosAccesoInfo()
        {
            PlantasAcceso = new List<string>();
            AsistentesAcceso = new List<string>();
            PoliticasAcceso = new List<string>();
            Idioma = Idiomas.Castellano;
        }

        public bool EsAdministrador { get; set; }

        public bool TieneAccesoVA { get; set; }

        public bool TieneAccesoCoste { get; set; }

        public bool TieneAcceso { get; set; }

        public string Idioma { get; set; }

        public List<string> PlantasAcceso { get; set; }

        public List<string> AsistentesAcceso { get; set; }

        public List<string> PoliticasAcceso { get; set;}

        /// <summary>
        /// Administrators pass every policy. Others need an exact, case-sensitive match in
        /// PoliticasAcceso, such as one of the Politicas names.
        /// </summary>
        public bool TieneAccesoPolitica(string politica)
        {
            return EsAdministrador || (PoliticasAcceso.Contains(politica));
        }
    }
}
