/*
 * Reads and writes an article's plastic technical sheet and its three child lists (polymers, CAS
 * raw materials and SVHC entries) through one Entity Framework context per repository instance.
 * Entities loaded by one call therefore stay tracked for later calls on the same instance. Each
 * save looks the row up by key, then either copies the incoming scalars onto the tracked row or
 * adds the row, and commits immediately. Each delete does nothing when the row is absent.
 * ObtenerInformacionTecnicaCalculada builds an unsaved sheet from two source tables, and
 * ActualizarCalculo runs a stored procedure.
 */
namespace FENREVIA.DT.Negocio.Datos
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using Modelo;
	using System.Data.Entity;

	internal class PlasticoDTRepositorio : IPlasticoDTRepositorio
	{

		private DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

		public FENREVIA.DT.Negocio.Modelo.PlasticoDT Obtener(string id)
		{
			// Eager-loads Aditivo; returns null when no row matches and throws if the key matches
			// more than one.
			return this.dbContext.PlasticoDTs.Include(p => p.Aditivo).SingleOrDefault(p => p.IdArticulo == id);
		}

		public IQueryable<FENREVIA.DT.Negocio.Modelo.PlasticoDT> Seleccionar(System.Linq.Expressions.Expression<Func<FENREVIA.DT.Negocio.Modelo.PlasticoDT, bool>> predicate)
		{
			throw new NotSupportedException();
		}

		public void Guardar(FENREVIA.DT.Negocio.Modelo.PlasticoDT entity)
		{
			// Stamped before the lookup so both the update and the insert path persist the current
			// local time.
			entity.FechaModificacion = DateTime.Now;

			// Find checks entities already tracked by this context before querying the database.
			PlasticoDT plastico = this.dbContext.PlasticoDTs.Find(entity.IdArticulo);
			if (plastico != null)
			{
				// Copies every scalar from the incoming entity; the stored creation date is kept,
				// since a caller may send it unset.
				entity.FechaCreacion = plastico.FechaCreacion;
				// SetValues copies only scalar properties, matched by name, onto the tracked row,
				// which marks the changed ones modified; navigation properties such as Aditivo are
				// not copied.
				this.dbContext.Entry(plastico).CurrentValues.SetValues(entity);
			}
			else
			{
				entity.FechaCreacion = DateTime.Now;
				this.dbContext.PlasticoDTs.Add(entity);
			}
			this.dbContext.SaveChanges();
		}

		public void Eliminar(string id)
		{
			PlasticoDT plastico = this.dbContext.PlasticoDTs.Find(id);
			if (plastico != null)
			{
				this.dbContext.PlasticoDTs.Remove(plastico);
				this.dbContext.SaveChanges();
			}
		}


		public List<Articulo_Polimero> ObtenerPolimeros(string idArticulo)
		{
			return dbContext.Articulo_Polimero.Include(x => x.Polimero).Where(x => x.IdArticulo == idArticulo).ToList();
		}

		public void GuardarPolimero(Articulo_Polimero entity)
		{
			// Rows are keyed by the pair IdArticulo and IdPolimero; for example, saving polymer 3
			// for article A updates an existing A/3 row instead of adding a second one.
			Articulo_Polimero articulo = dbContext.Articulo_Polimero.SingleOrDefault(x => x.IdArticulo == entity.IdArticulo && x.IdPolimero == entity.IdPolimero);
			if (articulo != null)
			{
				this.dbContext.Entry(articulo).CurrentValues.SetValues(entity);
			}
			else
			{
				dbContext.Articulo_Polimero.Add(entity);
			}
			dbContext.SaveChanges();
		}

		public void EliminarPolimero(string idArticulo, short idPolimero)
		{
			Articulo_Polimero articulo = dbContext.Articulo_Polimero.SingleOrDefault(x => x.IdArticulo == idArticulo && x.IdPolimero == idPolimero);
			if (articulo != null)
			{
				dbContext.Articulo_Polimero.Remove(articulo);
				dbContext.SaveChanges();
			}
		}

		public List<Articulo_CAS> ObtenerMateriasPrimas(string idArticulo)
		{
			// Unlike the polymer and SVHC lists, no navigation property is eager-loaded here.
			return dbContext.Articulo_CAS.Where(x => x.IdArticulo == idArticulo).ToList();
		}

		public void GuardarMateriaPrima(Articulo_CAS entity)
		{
			Articulo_CAS articulo = dbContext.Articulo_CAS.SingleOrDefault(x => x.IdArticulo == entity.IdArticulo && x.IdCAS == entity.IdCAS);
			if (articulo != null)
			{
				this.dbContext.Entry(articulo).CurrentValues.SetValues(entity);
			}
			else
			{
				dbContext.Articulo_CAS.Add(entity);
			}
			dbContext.SaveChanges();
		}

		public void EliminarMateriaPrima(string idArticulo, string idCAS)
		{
			Articulo_CAS articulo = dbContext.Articulo_CAS.SingleOrDefault(x => x.IdArticulo == idArticulo && x.IdCAS == idCAS);
			if (articulo != null)
			{
				dbContext.Articulo_CAS.Remove(articulo);
				dbContext.SaveChanges();
			}
		}

		public List<Articulo_SVHC> ObtenerSVHC(string idArticulo)
		{
			return dbContext.Articulo_SVHC.Include(x => x.SVHC).Where(x => x.IdArticulo == idArticulo).ToList();
		}

		public void GuardarSVHC(Articulo_SVHC entity)
		{
			Articulo_SVHC articulo = dbContext.Articulo_SVHC.SingleOrDefault(x => x.IdArticulo == entity.IdArticulo && x.IdSVHC == entity.IdSVHC);
			if (articulo != null)
			{
				this.dbContext.Entry(articulo).CurrentValues.SetValues(entity);
			}
			else
			{
				dbContext.Articulo_SVHC.Add(entity);
			}
			dbContext.SaveChanges();
		}

		public void EliminarSVHC(string idArticulo, short idSVHC)
		{
			Articulo_SVHC articulo = dbContext.Articulo_SVHC.SingleOrDefault(x => x.IdArticulo == idArticulo && x.IdSVHC == idSVHC);
			if (articulo != null)
			{
				dbContext.Articulo_SVHC.Remove(articulo);
				dbContext.SaveChanges();
			}
		}



		/// <param name="idArticulo">El identificador del articulo</param>
		/// <param name="idPlanta">El identificador de la planta</param>
		public FENREVIA.DT.Negocio.Modelo.PlasticoDT ObtenerInformacionTecnicaCalculada(string idArticulo, short idPlanta)
		{
			// Inner join on article and plant: a row appears only when both FichaTecnicas and
			// HojasSeguridad have an entry for the pair.
			var plasticos = from ft in dbContext.FichaTecnicas
							join hs in dbContext.HojasSeguridad on new { ft.IdArticulo, ft.IdPlanta } equals new { hs.IdArticulo, hs.IdPlanta }
							where ft.IdArticulo == idArticulo && ft.IdPlanta == idPlanta
							select new { ft.Color, hs.Dialirides, ft.EN71, IdAditivo = ft.IdAditivo1, IdArticulo = idArticulo, ft.MetalPesado, ft.SolidezLuz, ft.SolidezIntemperie, ft.Temperatura, Toxicidad = hs.ToxicidadPigmento, ft.UsoAlimentario };
			// If the pair yields several rows, the first is taken with no ordering applied.
			var plastico = plasticos.FirstOrDefault();
			if (plastico != null)
			{
				// The result is detached: it is not added to the context, its creation and
				// modification dates stay unset, IdAditivo comes from IdAditivo1 and Toxicidad
				// from ToxicidadPigmento.
				return new PlasticoDT()
				{
					IdArticulo = idArticulo,
					Color = plastico.Color,
					Dialirides = plastico.Dialirides,
					EN71 = plastico.EN71,
					IdAditivo = plastico.IdAditivo,
					MetalPesado = plastico.MetalPesado,
					SolidezLuz = plastico.SolidezLuz,
					SolidezIntemperie = plastico.SolidezIntemperie,
					Temperatura = plastico.Temperatura,
					Toxicidad = plastico.Toxicidad,
					UsoAlimentario = plastico.UsoAlimentario,
				};
			}
			return null;
		}

		/// <param name="idArticulo">El identificador del articulo</param>
		public void ActualizarCalculo(string idArticulo)
		{
			// Runs the stored procedure through the context's function import; nothing is staged
			// for SaveChanges here.
			dbContext.SP_ActualizarCalculoPlastico(idArticulo);
		}
	}
}
