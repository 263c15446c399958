/*
 * Exposes the offer-price calculation as a set of short operations. Each operation opens its own
 * RepositorioManager over a new OfertasEntities context, does its reads or writes, and disposes
 * the context when the using block ends, so no context is shared between calls. Reads return
 * lists, id-to-description dictionaries or DataTables built by the repositories. Writes stamp the
 * current Windows user and time where they set audit fields, then persist with one SaveChanges.
 * Grid cells of the base, kg-adjustment, zone and polymer criteria are edited by deleting the
 * matching rows and inserting a new one, and price calculation gathers material cost, catalogue
 * tariff and configuration before handing them to CalculadoraPrecio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Ofertas.Negocio.Datos;
using FENREVIA.Shared.Negocio.API;
using System.Data;

namespace FENREVIA.Ofertas.Negocio.API
{
    /// <summary>
    /// Has no fields, so an instance keeps no state between calls. Entities returned by one method
    /// were loaded by a context that has already been disposed, and methods such as
    /// ModificarCalculo or ActualizarKgBase take such entities back and pass them to Modificar in a
    /// fresh context.
    /// </summary>
    public class CalculoAPI
    {
        public IEnumerable<Criterio> ObtenerCriteriosPendientes(short idCalculo)
        {
            IEnumerable<Criterio> criterios;
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                criterios = rm.Calculos.SeleccionarCriteriosPendientes(idCalculo);
            }
            return criterios;
        }

        /// <summary>
        /// idNegocio may be null and is forwarded unchanged to SeleccionParametrizaciones, so what
        /// a null business selects is decided there.
        /// </summary>
        public List<DatosCalculo> ObtenerParametrizaciones(short? idNegocio)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                return rm.Calculos.SeleccionParametrizaciones(idNegocio);
            }
        }

        public void InsertarAplicacion(Aplicacion aplicacion)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // No audit stamps are set here, unlike InsertarEscaladoCoste, so the Aplicacion is
                // stored with whatever the caller filled in; ModificarAplicacion below behaves the
                // same way.
                rm.Aplicaciones.Anadir(aplicacion);
                rm.SaveChanges();
            }
        }

        public void ModificarAplicacion(Aplicacion aplicacion)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                rm.Aplicaciones.Modificar(aplicacion);
                rm.SaveChanges();
            }
        }

        /// <summary>
        /// With idCalculo above zero the existing calculation is loaded and nothing is written.
        /// With zero or a negative id a new Calculo for idNegocio is stamped with the current time
        /// and user and saved at once. Example: (0, 4) inserts a calculation for business 4, while
        /// (7, 4) only loads calculation 7 and ignores the 4.
        /// </summary>
        public Calculo ObtenerCalculoCrearSiNoExiste(short idCalculo, short idNegocio)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                Calculo calculo = null;
                if (idCalculo > 0)
                    calculo = rm.Calculos.Obtener(idCalculo);
                else
                {
                    calculo = new Calculo() { IdNegocio = idNegocio, FechaCreacion = DateTime.Now, UsuarioCreacion = Environment.UserName };
                    rm.Calculos.Anadir(calculo);
                    rm.SaveChanges();
                }
                return calculo;
            }
        }

        //Obtener calculo de un negocio
        public Calculo ObtenerCalculo(short idNegocio)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                return rm.Calculos.ObtenerCalculoNegocio(idNegocio);
            }
        }

        public void ModificarEscaladoCoste(Calculo_EscaladoCoste escaladoCoste)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // The passed scale is handed to Modificar as it is, with no change to its
                // modification stamps.
                rm.Calculo_EscaladoCostes.Modificar(escaladoCoste);
                rm.SaveChanges();
            }
        }

        public List<Calculo_Criterio> ObtenerCriterios(short idCalculo)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                return rm.Calculos.SeleccionarCriterios(idCalculo);
            }
        }

        /// <summary>
        /// Comprueba si un determinado criterio se usa en un negocio
        /// </summary>
        /// <param name="idNegocio"></param>
        /// <param name="idCriterio"></param>
        /// <returns></returns>
        public bool UsaCriterio(short idNegocio, short idCriterio)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                return rm.Calculos.UsaCriterio(idNegocio, idCriterio);
            }
        }

        /// <summary>
        /// Cost scales come back sorted by ascending ValorDesde, so callers receive them from the
        /// lowest lower bound upward.
        /// </summary>
        public List<Calculo_EscaladoCoste> ObtenerEscaladosCoste(short idCalculo)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
                return rm.Calculo_EscaladoCostes.Seleccionar(e => e.IdCalculo == idCalculo).OrderBy(e => e.ValorDesde).ToList();
        }

        public List<string> ObtenerProcesosDisponibles(short idNegocio)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Collects the IdProceso of every process linked to any application of this
                // business, and Distinct drops repeats when several applications share a process.
                List<string> usados = rm.Aplicaciones.SeleccionarIncluye(a => a.IdNegocio == idNegocio, a => a.Procesos).SelectMany(a => a.Procesos).Select(p => p.IdProceso).Distinct().ToList();
                // Returns every process id, ordered, minus those already in use. Example: with
                // processes A, B and C and one application holding B, the result is A and C.
                return rm.Procesos.SeleccionarTodos().OrderBy(p => p.IdProceso).Select(p => p.IdProceso).Except(usados).ToList();
            }
        }

        public List<Aplicacion> ObtenerAplicaciones(short idNegocio)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Passes include paths for the processes and, through AplicacionCompatibles, for
                // each compatible application, so that related data is requested together with the
                // business's applications before the context is disposed.
                return rm.Aplicaciones.SeleccionarIncluye(a => a.IdNegocio == idNegocio, p => p.Procesos, c => c.AplicacionCompatibles.Select(a => a.AplicacionCompatible)).OrderBy(a => a.Descripcion).ToList();
            }
        }

        public List<Polimero> ObtenerPolimeros()
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                return rm.Polimeros.SeleccionarTodos().OrderBy(a => a.Descripcion).ToList();
            }
        }

        public List<Area> ObtenerAreas()
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                return rm.Areas.SeleccionarTodos().OrderBy(a => a.Nombre).ToList();
            }
        }

        public void InsertarCriterio(short idCalculo, short idCriterio)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // The criterion link is added and saved in one step; EliminarCriterio removes it
                // the same way.
                rm.Calculos.AnadirCriterio(idCalculo, idCriterio);
                rm.SaveChanges();
            }
        }
        public void InsertarEscaladoCoste(Calculo_EscaladoCoste escaladoCoste)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Creation and modification stamps get the same time and user, so a new cost scale
                // starts with its last modification equal to its creation.
                escaladoCoste.FechaCreacion = escaladoCoste.FechaModificacion = DateTime.Now;
                escaladoCoste.UsuarioCreacion = escaladoCoste.UsuarioModificacion = Environment.UserName;
                rm.Calculos.AnadirEscaladoCoste(escaladoCoste);
                rm.SaveChanges();
            }
        }

        public List<EscaladoKg> ObtenerEscaladosKg()
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Powdered-article scales (EsArticuloPulverizado) are left out here and in every
                // column list built from EscaladosKg in this class.
                return rm.EscaladosKg.Seleccionar(e => !e.EsArticuloPulverizado).ToList();
            }
        }

        /// <summary>
        /// Returns all base-criterion values of the calculation across every cost scale,
        /// application, kg scale and price type, with no ordering applied.
        /// </summary>
        public List<Calculo_Valores> ObtenerValoresCriterioBase(short idCalculo)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
                return rm.CalculoValores.Seleccionar(c => c.IdCalculo == idCalculo).ToList();
        }

        /// <summary>
        /// Builds the list of price-type and kg-scale pairs for which values exist in this
        /// calculation.
        /// </summary>
        public List<CriterioBaseEscaladoPrecio> ObtenerValoresCriterioBaseAjusteKg(short idCalculo)
        {
            List<CriterioBaseEscaladoPrecio> valores = new List<CriterioBaseEscaladoPrecio>();
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Nos apoyamos en los valores del criterio base para saber los precios y KG introducidos
                Calculo calc = rm.Calculos.Obtener(idCalculo);

                // Each base-criterion value is reduced to its price type and kg scale, and
                // Distinct is applied to these pairs.
                valores = rm.CalculoValores.Seleccionar(c => c.IdCalculo == idCalculo).
                    Select(v => new CriterioBaseEscaladoPrecio() { 
                        IdTipoPrecio = v.IdTipoPrecio, 
                        IdEscaladoKg = v.IdEscaladoKg 
                    }).Distinct().ToList();
                // Si se usa el criterio de ajuste por kg, cogemos los valores de precio y kg que se hayan
                // introducido en él, y los añadimos a los valores del criterio base
                if (UsaCriterio(calc.IdNegocio, (short)Criterios.AjusteEscaladoKg))
                {
                    // Pairs from the kg-adjustment criterion are appended with AddRange and no
                    // second Distinct, so a pair present in both sources appears twice.
                    // UsaCriterio opens its own context while this one is still open.
                    valores.AddRange(rm.Calculos.ObtenerEscaladosPreciosCriterioAjusteKg(idCalculo));
                }
            }
            return valores;
        }

        public DatosCriterioBase ObtenerValoresCriterioBase(short idCalculo, short idNegocio, 
            int? idEscaladoCoste, short? idAplicacion, short? idEscaladoKg, short idTipoPrecio)
        {
            DatosCriterioBase dcb = new DatosCriterioBase();
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Values come from the repository with every filter passed through. Only Columnas
                // below depends on which filters are set.
                dcb.Valores = rm.Calculos.SeleccionarValoresCriterioBase(idCalculo, idNegocio, idEscaladoCoste, idAplicacion, idEscaladoKg, idTipoPrecio);

                // Kg scales become the columns when a cost scale is given or no kg scale is fixed;
                // otherwise the business's applications do. Examples: cost scale 5 with kg scale 3
                // gives one column for scale 3. No cost scale and no kg scale gives all
                // non-powdered scales ordered by Valor. No cost scale with kg scale 3 gives the
                // applications, narrowed to idAplicacion when it is set.
                if (idEscaladoCoste != null || idEscaladoKg == null)
                    dcb.Columnas = rm.EscaladosKg.Seleccionar(e => !e.EsArticuloPulverizado &&
                        (idEscaladoKg == null || e.IdEscaladoKg == idEscaladoKg.Value)).
                        OrderBy(e => e.Valor).ToDictionary(d => d.IdEscaladoKg, d => d.Descripcion);
                else
                    dcb.Columnas = rm.Aplicaciones.Seleccionar(a => a.IdNegocio == idNegocio &&
                        (idAplicacion == null || a.IdAplicacion == idAplicacion.Value)).
                    OrderBy(a => a.Descripcion).ToDictionary(d => d.IdAplicacion, d => d.Descripcion);
                return dcb;
            }
        }

        public void EliminarCriterio(short idCalculo, short idCriterio)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                rm.Calculos.EliminarCriterio(idCalculo, idCriterio);
                rm.SaveChanges();
            }
        }

        /// <summary>
        /// Sets one cell of the base-criterion grid, identified by calculation, cost scale,
        /// application, kg scale and price type.
        /// </summary>
        public void ActualizarValorCriterioBase(short idCalculo, int idEscaladoCoste,
            short idAplicacion, short idEscaladoKg, short idTipoPrecio, short idTipoValor, decimal? valor)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Se elimina el valor anterior (siempre)
                IEnumerable<Calculo_Valores> valoresAnt = rm.CalculoValores.Seleccionar(v =>
                    v.IdCalculo == idCalculo && v.IdCalculo_EscaladoCoste == idEscaladoCoste &&
                    v.IdAplicacion == idAplicacion && v.IdEscaladoKg == idEscaladoKg && v.IdTipoPrecio == idTipoPrecio);
                // Every existing row for the cell is removed first. The match ignores IdTipoValor,
                // so a new value replaces the old one whatever its value type was, and any
                // repeated rows for the cell are cleared as well.
                rm.CalculoValores.EliminarRango(valoresAnt);

                // Se crea el nuevo valor
                if (valor != null)
                    rm.CalculoValores.Anadir(new Calculo_Valores()
                    {
                        FechaCreacion = DateTime.Now,
                        IdAplicacion = idAplicacion,
                        IdCalculo = idCalculo,
                        IdCalculo_EscaladoCoste = idEscaladoCoste,
                        IdEscaladoKg = idEscaladoKg,
                        IdTipoPrecio = idTipoPrecio,
                        IdTipoValor = idTipoValor,
                        UsuarioCreacion = Environment.UserName,
                        Valor = valor.Value
                    });
                // A null valor therefore just clears the cell. Removal and insertion are written
                // together by this single SaveChanges.
                rm.SaveChanges();
            }
        }

        /// <summary>
        /// Recupera el kg base para todos los criterios con escalado de kg por multiplicación aplicado
        /// </summary>
        /// <param name="idCalculo"></param>
        /// <returns></returns>
        public short? ObtenerKgBase(short idCalculo)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                Calculo calc = rm.Calculos.Obtener(idCalculo);
                // The result is null when the calculation has no base kg scale set.
                return calc.IdEscaladoKgBase;
            }
        }

        /// <summary>
        /// Actualiza el kg base para todos los criterios con escalado de kg por multiplicación aplicado
        /// </summary>
        /// <param name="calc"></param>
        /// <param name="idEscaladoKgBase"></param>
        public void ActualizarKgBase(Calculo calc, short idEscaladoKgBase)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // The caller's own Calculo object is changed, so it keeps the new base scale and
                // modification stamps after the call.
                calc.IdEscaladoKgBase = idEscaladoKgBase;
                calc.UsuarioModificacion = Environment.UserName;
                calc.FechaModificacion = DateTime.Now;
                rm.Calculos.Modificar(calc);
                rm.SaveChanges();
            }
        }

        /// <summary>
        /// Obtiene los datos de la tabla con los criterios (filas), las aplicaciones (columnas) y los valores
        /// correspondientes a los diversos criterios
        /// </summary>
        /// <returns></returns>
        public DatosCriterioBase ObtenerValoresCriterioAjusteKg(short idCalculo, short idNegocio, short idTipoPrecio)
        {
            //Comparable con el resto de criterios, por eso hay que utilizar la misma variable
            DatosCriterioBase dcb = new DatosCriterioBase();            

            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Rows are filtered by calculation, business and price type. Unlike the base grid,
                // the columns are always every application of the business, with no narrowing
                // filter.
                dcb.Valores = rm.Calculos.SeleccionarValoresCriterioAjusteKg(idCalculo, idNegocio, idTipoPrecio);

                dcb.Columnas = rm.Aplicaciones.Seleccionar(a => a.IdNegocio == idNegocio).
                    OrderBy(a => a.Descripcion).ToDictionary(d => d.IdAplicacion, d => d.Descripcion);
                return dcb;
            }
        }

        /// <summary>
        /// Obtiene los datos de la tabla con los criterios (filas), las areas de venta (columnas) y los valores
        /// correspondientes a los diversos criterios
        /// </summary>
        /// <returns></returns>
        public DatosCriterioBase ObtenerValoresCriterioZona(short idCalculo, short? idEscaladoKg, short idTipoPrecio)
        {
            DatosCriterioBase dcb = new DatosCriterioBase();
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Values are filtered only by calculation and price type; idEscaladoKg narrows the
                // columns, not Valores.
                dcb.Valores = rm.Calculos.SeleccionarValoresCriterioZona(idCalculo, idTipoPrecio);
                // Columns are non-powdered kg scales ordered by IdEscaladoKg, not by Valor as in
                // the base grid. A null idEscaladoKg keeps all of them.
                dcb.Columnas = rm.EscaladosKg.Seleccionar(a => !a.EsArticuloPulverizado &&
                      (idEscaladoKg == null || a.IdEscaladoKg == idEscaladoKg.Value)).
                    OrderBy(a => a.IdEscaladoKg).ToDictionary(d => d.IdEscaladoKg, d => d.Descripcion);

                return dcb;
            }
        }

        /// <summary>
        /// Obtiene los datos de la tabla con los criterios (filas), los polimeross en competencia (columnas) y los valores
        /// correspondientes a los diversos criterios
        /// </summary>
        /// <returns></returns>
        public DatosCriterioBase ObtenerValoresCriterioPolimero(short idCalculo, short? idEscaladoKg, short idTipoPrecio)
        {
            DatosCriterioBase dcb = new DatosCriterioBase();
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Built the same way as the zone grid, with the rows taken from
                // SeleccionarValoresCriterioPolimero instead.
                dcb.Valores = rm.Calculos.SeleccionarValoresCriterioPolimero(idCalculo, idTipoPrecio);
                dcb.Columnas = rm.EscaladosKg.Seleccionar(a => !a.EsArticuloPulverizado &&
                      (idEscaladoKg == null || a.IdEscaladoKg == idEscaladoKg.Value)).
                    OrderBy(a => a.IdEscaladoKg).ToDictionary(d => d.IdEscaladoKg, d => d.Descripcion);

                return dcb;
            }
        }

        public decimal? ObtenerValoresCriterioComisionista(short idCalculo)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Commission is read from a field on the Calculo record rather than from a values
                // table, and may be null.
                Calculo calc = rm.Calculos.Obtener(idCalculo);
                return calc.Comision;
            }
        }

        public DataTable ObtenerHistoricoPreciosCliente(string idArticulo, string idCliente, string moneda)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Article, customer and currency are forwarded unchanged, and the repository's
                // DataTable is returned as built.
                return rm.Calculos.ObtenerHistoricoPreciosCliente (idArticulo , idCliente , moneda );
            }
        }

        public DataTable ObtenerHistoricoPreciosOtrosCliente(string idArticulo, string idCliente, string moneda)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Same inputs as ObtenerHistoricoPreciosCliente but a separate repository query,
                // also returned as a DataTable.
                return rm.Calculos.ObtenerHistoricoPreciosOtrosCliente(idArticulo, idCliente, moneda);
            }
        }

        public decimal? ObtenerValoresCriterioDistribuidor(short idCalculo)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // The distributor discount is a nullable field on the Calculo record, read like
                // the commission above.
                Calculo calc = rm.Calculos.Obtener(idCalculo);
                return calc.DescuentoDistribuidor;
            }
        }

        public void ActualizarValorCriterioAjusteKg(short idCalculo, 
            short idAplicacion, short idEscaladoKg, short idTipoPrecio, short idTipoValor, decimal? valor)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Se elimina el valor anterior (siempre)
                IEnumerable<Calculo_EscaladoKg> valoresAnt = rm.CalculoEscaladoKg.Seleccionar(v =>
                    v.IdCalculo == idCalculo && v.IdEscaladoKg == idEscaladoKg &&
                    v.IdAplicacion == idAplicacion && v.IdTipoPrecio == idTipoPrecio);
                // Uses the same delete-then-insert pattern as ActualizarValorCriterioBase, here on
                // Calculo_EscaladoKg rows keyed by calculation, kg scale, application and price
                // type, with IdTipoValor again left out of the match.
                rm.CalculoEscaladoKg.EliminarRango(valoresAnt);

                // Se crea el nuevo valor
                if (valor != null)
                    rm.CalculoEscaladoKg.Anadir(new Calculo_EscaladoKg()
                    {
                        FechaCreacion = DateTime.Now,
                        IdCalculo = idCalculo,
                        IdEscaladoKg = idEscaladoKg,
                        IdAplicacion = idAplicacion,
                        IdTipoPrecio = idTipoPrecio,
                        IdTipoValor = idTipoValor,
                        UsuarioCreacion = Environment.UserName,
                        Valor = valor.Value
                    });
                rm.SaveChanges();
            }
        }

        public void ActualizarValorCriterioPolimero(short idCalculo,
            short idPolimero, short idEscaladoKg, short idTipoPrecio, short idTipoValor, decimal? valor)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Se elimina el valor anterior (siempre)
                IEnumerable<Calculo_Polimero> valoresAnt = rm.CalculoPolimero.Seleccionar(v =>
                    v.IdCalculo == idCalculo && v.IdPolimero == idPolimero &&
                    v.IdEscaladoKg == idEscaladoKg && v.IdTipoPrecio == idTipoPrecio);
                // Same delete-then-insert pattern, on Calculo_Polimero rows keyed by calculation,
                // polymer, kg scale and price type. A null valor leaves the cell empty.
                rm.CalculoPolimero.EliminarRango(valoresAnt);

                // Se crea el nuevo valor
                if (valor != null)
                    rm.CalculoPolimero.Anadir(new Calculo_Polimero()
                    {
                        FechaCreacion = DateTime.Now,
                        IdCalculo = idCalculo,
                        IdEscaladoKg = idEscaladoKg,
                        IdPolimero = idPolimero,
                        IdTipoPrecio = idTipoPrecio,
                        IdTipoValor = idTipoValor,
                        UsuarioCreacion = Environment.UserName,
                        Valor = valor.Value
                    });
                rm.SaveChanges();
            }
        }

        public void ActualizarValorCriterioZona(short idCalculo,
            string idArea, short idEscaladoKg, short idTipoPrecio, short idTipoValor, decimal? valor)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Se elimina el valor anterior (siempre)
                IEnumerable<Calculo_Area> valoresAnt = rm.CalculoArea.Seleccionar(v =>
                    v.IdCalculo == idCalculo && v.IdArea == idArea && v.IdEscaladoKg == idEscaladoKg && v.IdTipoPrecio == idTipoPrecio);
                // Same pattern for zone cells, where the area id is a string compared for
                // equality.
                rm.CalculoArea.EliminarRango(valoresAnt);

                // Se crea el nuevo valor
                if (valor != null)
                    rm.CalculoArea.Anadir(new Calculo_Area()
                    {
                        FechaCreacion = DateTime.Now,
                        IdCalculo = idCalculo,
                        IdEscaladoKg = idEscaladoKg,
                        IdArea = idArea,
                        IdTipoPrecio = idTipoPrecio,
                        IdTipoValor = idTipoValor,
                        UsuarioCreacion = Environment.UserName,
                        Valor = valor.Value
                    });
                rm.SaveChanges();
            }
        }

        public void ModificarCalculo(Calculo calculo)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Only the modification user and time are stamped; creation fields keep what the
                // passed entity holds.
                calculo.UsuarioModificacion = Environment.UserName;
                calculo.FechaModificacion = DateTime.Now;
                rm.Calculos.Modificar(calculo);
                rm.SaveChanges();
            }
        }

        public void EliminarEscaladoCoste(int idEscaladoCoste)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                Calculo_EscaladoCoste calc = rm.Calculo_EscaladoCostes.Obtener(idEscaladoCoste);
                // A cost scale that is not found is ignored, and nothing is deleted or saved.
                if (calc != null)
                {
                    // The values that reference this cost scale are removed in the same save as
                    // the scale itself, so no Calculo_Valores row is left pointing to it.
                    List<Calculo_Valores> precios = rm.CalculoValores.Seleccionar(c => c.IdCalculo_EscaladoCoste == idEscaladoCoste).ToList();
                    rm.CalculoValores.EliminarRango(precios);
                    rm.Calculo_EscaladoCostes.Eliminar(calc);
                    rm.SaveChanges();
                }
            }
        }

        public void EliminarAplicacion(short idAplicacion)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Values are selected by IdAplicacion across every calculation, not one. The
                // application id is passed straight to Eliminar without loading the application
                // first, and both removals go out in one save.
                List<Calculo_Valores> valores = rm.CalculoValores.Seleccionar(c => c.IdAplicacion == idAplicacion).ToList();
                rm.CalculoValores.EliminarRango(valores);
                rm.Aplicaciones.Eliminar(idAplicacion);
                rm.SaveChanges();
            }
        }

        public Aplicacion ObtenerAplicacion(short idAplicacion)
        {
            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                return rm.Aplicaciones.Obtener(idAplicacion);
            }
        }

        public DatosPrecioCalculado CalcularPrecios(ParametrosCalculoPrecio parametros)
        {
            string warningsCosteMaterial = null;
            CalculadoraCoste cc = new CalculadoraCoste();
            // Material cost comes from CalculadoraCoste using a new ArticuloSharedAPI for the
            // article and plant. Any warnings it reports are passed through unchanged to the
            // overload.
            decimal costeMaterial = cc.CalcularCosteMaterial(new ArticuloSharedAPI(), parametros.IdArticulo, parametros.IdPlanta, out warningsCosteMaterial);

            return CalcularPrecios(parametros, costeMaterial, warningsCosteMaterial);
        }

        /// <summary>
        /// Calcula los precios para TODOS los escalados y aplicaciones
        /// </summary>
        /// <param name="parametros"></param>
        /// <param name="costeMaterial"></param>
        /// <param name="warningsCosteMaterial"></param>
        /// <returns></returns>
        public DatosPrecioCalculado CalcularPrecios(ParametrosCalculoPrecio parametros, decimal costeMaterial, string warningsCosteMaterial)
        {
            Dictionary<short, decimal> tarifaCatalogo;

            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // The catalogue tariff for the article in the requested currency is read first, as
                // a dictionary keyed by short, in a context that is closed before the
                // configuration is read in a second one.
                tarifaCatalogo = rm.Calculos.ObtenerTarifaCatalogo(parametros.IdArticulo, parametros.Moneda);
            }

            using (RepositorioManager rm = new RepositorioManager(new OfertasEntities()))
            {
                // Configuration is matched by business, application, area and polymer. Without a
                // match the call stops with an ApplicationException before any price is computed.
                ConfiguracionCalculo cfgCalculo = rm.Calculos.ObtenerConfiguracionCalculo(parametros.IdNegocio, parametros.IdAplicacion, parametros.IdArea, parametros.IdPolimero);
                if (cfgCalculo == null)
                    throw new ApplicationException("No hay configuración de cálculo");

                CalculadoraPrecio calc = new CalculadoraPrecio();
                // All inputs are handed to CalculadoraPrecio, which produces the result; this
                // method adds no price logic of its own.
                return calc.CalcularPrecios(parametros, costeMaterial, warningsCosteMaterial, tarifaCatalogo, cfgCalculo);
            }
        }
    }
}
