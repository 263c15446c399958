/*
 * Removes, loads and updates applications through the shared entity context, together with their
 * process links and their compatibility links to other applications. Modificar calls Obtener so
 * that both link collections are loaded before it replaces them. None of the methods saves
 * anything: changes stay tracked in the context until it is saved elsewhere.
 */
using System.Linq;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Common.Data;
using System.Data.Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace FENREVIA.Ofertas.Negocio.Datos
{
    public class AplicacionRepositorio : Repositorio<Aplicacion>
    {
        public AplicacionRepositorio(OfertasEntities context) : base(context)
        {
        }

        public OfertasEntities contextoOferta
        {
            get { return Contexto as OfertasEntities; }
        }

        /// <summary>
        /// Deletes the compatibility rows where the application is on either side, then its process
        /// rows, then the application itself, so that once the context is saved no link row still
        /// points at the application.
        /// </summary>
        public void Eliminar(short idAplicacion)
        {
            var aplicacionesCompatibles = contextoOferta.Aplicacion_AplicacionCompatible
                .Where(r => r.IdAplicacion == idAplicacion || r.IdAplicacionCompatible == idAplicacion);
            contextoOferta.Aplicacion_AplicacionCompatible.RemoveRange(aplicacionesCompatibles);

            var aplicacionProcesos = contextoOferta.Aplicacion_Proceso
                .Where(p => p.IdAplicacion == idAplicacion);
            contextoOferta.Aplicacion_Proceso.RemoveRange(aplicacionProcesos);

            var aplicacion = contextoOferta.Aplicacions.Find(idAplicacion);
            contextoOferta.Aplicacions.Remove(aplicacion);
        }

        /// <summary>
        /// The string include path loads each compatibility row and, through it, the compatible
        /// application as well.
        /// </summary>
        public override Aplicacion Obtener(int idAplicacion)
        {
            return contextoOferta.Aplicacions
                .Include(a => a.Procesos)
                .Include("AplicacionCompatibles.AplicacionCompatible")
                .Where(a => a.IdAplicacion == idAplicacion)
                .FirstOrDefault();
        }

        /// <summary>
        /// Copies the scalar fields onto the tracked entity and replaces both link collections
        /// wholesale: the loaded link rows are marked deleted and the incoming ones are added. When
        /// no application has that id, nothing changes and no error is raised.
        /// </summary>
        public override void Modificar(Aplicacion aplicacion)
        {
            var aplicacionEncontrada = Obtener(aplicacion.IdAplicacion);
            if (aplicacionEncontrada != null)
            {
                aplicacionEncontrada.Descripcion = aplicacion.Descripcion;
                aplicacionEncontrada.EsArticuloPulverizado = aplicacion.EsArticuloPulverizado;

                contextoOferta.Aplicacion_Proceso.RemoveRange(aplicacionEncontrada.Procesos);
                foreach (var p in aplicacion.Procesos)
                {
                    aplicacionEncontrada.Procesos.Add(p);
                }

                contextoOferta.Aplicacion_AplicacionCompatible.RemoveRange(aplicacionEncontrada.AplicacionCompatibles);
                foreach (var a in aplicacion.AplicacionCompatibles)
                {
                    aplicacionEncontrada.AplicacionCompatibles.Add(a);
                }
            }
        }
    }
}
