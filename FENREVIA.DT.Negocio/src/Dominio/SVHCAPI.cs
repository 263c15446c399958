/*
 * Service over one SVHCRepositorio, created per instance, for searching, saving and fetching SVHC
 * records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.DT.Negocio.Datos;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class SVHCAPI
    {
        private SVHCRepositorio repositorio;

        public SVHCAPI()
        {
            repositorio = new SVHCRepositorio();
        }

        public List<SVHC> SeleccionarSVHC(string filtro)
        {
            // Matches on Descripcion only, and ToList runs the query before returning.
            return repositorio.Seleccionar(s => s.Descripcion.Contains(filtro)).ToList();
        }

        public void GuardarSVHC(SVHC entity)
        {
            repositorio.Guardar(entity);
        }

        public SVHC ObtenerSVHC(int idSVHC)
        {
            return repositorio.Obtener(idSVHC);
        }
    }
}
