/*
 * Service layer for CAS records and their classifications. Search, fetch, save and delete go
 * through one CASRepositorio held for the instance's lifetime. The three lookup-list methods each
 * build a new repository of their own type and return every row of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.DT.Negocio.Datos;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class CASAPI
    {
        private CASRepositorio repositorio;

        public CASAPI()
        {
            repositorio = new CASRepositorio();
        }

        public IQueryable<CAS> SeleccionarCAS(string filtro)
        {
            // A record matches when filtro occurs in its Descripcion, IdCAS or NumeroEC. The query
            // is returned as IQueryable, so callers can compose it further.
            return repositorio.Seleccionar(x => x.Descripcion.Contains(filtro) || x.IdCAS.Contains(filtro) || x.NumeroEC.Contains(filtro));
        }

        public CAS ObtenerCAS(string idCAS)
        {
            return repositorio.Obtener(idCAS);
        }

        public void GuardarCAS(CAS entity)
        {
            repositorio.Guardar(entity);
        }

        public void EliminarCAS(string idCAS)
        {
            repositorio.Eliminar(idCAS);
        }

        /// <summary>
        /// Classifications are read, saved and deleted through the same CAS repository. Deletion
        /// needs only the short idClasificacion.
        /// </summary>
        public List<Clasificacion> ObtenerClasificacion(string id)
        {
            return repositorio.ObtenerClasificacion(id);
        }

        public void GuardarClasificacion(Clasificacion entity)
        {
            repositorio.GuardarClasificacion(entity);
        }

        public void EliminarClasificacion(short idClasificacion)
        {
            repositorio.EliminarClasificacion(idClasificacion);
        }

        public List<TipoClasificacion> SeleccionarTiposClasificacion()
        {
            var r = new TipoClasificacionRepositorio();
            // The predicate p => true keeps every row, and ToList runs the query here, so the
            // caller receives a filled list rather than a query.
            return r.Seleccionar(p => true).ToList();
        }

        public List<Norma> SeleccionarNormas()
        {
            var r = new NormaRepositorio();
            return r.Seleccionar(p => true).ToList();
        }

        public List<Escenario> SeleccionarEscenarios()
        {
            var r = new EscenarioRepositorio();
            return r.Seleccionar(p => true).ToList();
        }
    }
}
