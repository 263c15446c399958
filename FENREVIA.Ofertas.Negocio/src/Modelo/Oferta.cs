/*
 * Holds an offer's header data, its lines and its excluded customers, and derives the offer's
 * validity window from those fields. FechaInicioVigencia takes FechaEntrega, or FechaCreacion when
 * FechaEntrega is null, and moves it to the first of the month unless the offer is SPOT or
 * IndicarFechasVigencia is set. FechaFinVigenciaEstimada prefers the stored FechaFinVigencia and
 * otherwise counts MesesValidez from that start. ActualizarFechas writes both derived dates back
 * into the stored fields. ObtenerListaEscaladosKg merges the weight tiers priced on the lines.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    public class Oferta
    {
        /// <summary>
        /// Both collections start as empty sets, so a new offer, or one loaded without its lines,
        /// reports no tiers instead of failing on a null collection.
        /// </summary>
        public Oferta()
        {
            this.OfertaLineas = new HashSet<OfertaLinea>();
            this.ClientesExcluidos = new HashSet<OfertaClienteExcluido>();
        }
    
        public int IdOferta { get; set; }
        public string Descripcion { get; set; }
        public short IdNegocio { get; set; }
        public string IdCliente { get; set; }
        public Nullable<System.DateTime> FechaEntrega { get; set; }
        public Nullable<System.DateTime> FechaImpresion { get; set; }
        public short MesesValidez { get; set; }
        public Nullable<int> CantidadPrevista { get; set; }
        public Nullable<short> NumeroEnvios { get; set; }
        public Nullable<decimal> CosteTransporte { get; set; }
        public Nullable<decimal> VATotal { get; set; }
        public Nullable<decimal> ImporteTotal { get; set; }
        public string IdMoneda { get; set; }
        public Nullable<decimal> CambioDivisa { get; set; }
        public string Observaciones { get; set; }
        public string UsuarioCreacion { get; set; }
        public Nullable<System.DateTime> FechaCreacion { get; set; }
        public string UsuarioModificacion { get; set; }
        public Nullable<System.DateTime> FechaModificacion { get; set; }
        public string Contacto { get; set; }
        public string ContactoTelefono { get; set; }
        public string ContactoFax { get; set; }
        public string ContactoEmail { get; set; }
        public string IdFormaPago { get; set; }
        public string IdCondicionEntrega { get; set; }
        public Nullable<int> IdOfertaOrigen { get; set; }
        public short NumeroVersion { get; set; }
        public bool EsOfertaSPOT { get; set; }
        public Nullable<System.DateTime> FechaFinVigencia { get; set; }
        public Nullable<System.DateTime> FechaCambioDivisa { get; set; }
        public string DescripcionCondicionesEntrega { get; set; }
        public string IdRepresentante { get; set; }
        public string Autor { get; set; }
        public string Idioma { get; set; }
        public string AutorModificacion { get; set; }
        public bool IndicarFechasVigencia { get; set; }
        public bool IntegradaM3 { get; set; }
        public bool OcultarRepresentanteDocumentoOferta { get; set; }
        public bool EsOfertaGrupoCliente { get; set; }
        public string IdGrupoCliente { get; set; }
        public bool ProponerDatosOferta { get; set; }
    
        public virtual Negocio Negocio { get; set; }
        public virtual ICollection<OfertaLinea> OfertaLineas { get; set; }
        public virtual ICollection<OfertaClienteExcluido> ClientesExcluidos { get; set; }

        #region Propied. y Métodos de Ayuda

        /// <summary>
        /// True for any IdOfertaOrigen value, including zero.
        /// </summary>
        public bool EsHistorica { get { return IdOfertaOrigen.HasValue; } }

        public DateTime FechaInicioVigencia
        {
            get
            {
                // If FechaEntrega and FechaCreacion are both null, reading .Value throws
                // InvalidOperationException.
                DateTime fechaInicio = FechaEntrega.HasValue ? FechaEntrega.Value : FechaCreacion.Value;                          
                // For a start of 17 March at 10:30, the result is 1 March at 00:00 unless the
                // offer is SPOT or IndicarFechasVigencia is set. In those two cases the exact date
                // and time are kept.
                return EsOfertaSPOT || IndicarFechasVigencia ? fechaInicio : new DateTime(fechaInicio.Year, fechaInicio.Month, 1);
            }
        }

        public DateTime FechaFinVigenciaEstimada { get { return FechaFinVigencia.HasValue ? FechaFinVigencia.Value : CalcularFechaFinVigenciaEstimada(FechaInicioVigencia, MesesValidez); } }

        /// <summary>
        /// With a start of 1 March and 3 months, AddMonths(4) gives 1 July and minus one day gives
        /// 30 June. AddMonths clamps to the month's end, so 31 January plus 1 month gives 28 or 29
        /// February.
        /// </summary>
        public static DateTime CalcularFechaFinVigenciaEstimada(DateTime fechaInicio, int mesesValidez) { return fechaInicio.AddMonths(mesesValidez + 1).AddDays(-1); }

        public List<short> ObtenerListaEscaladosKg() { return ObtenerListaEscaladosKg(OfertaLineas.ToList()); }

        /// <summary>
        /// Each line's EscaladosKgLinea is appended, then duplicates are removed and the result is
        /// sorted ascending. Lines with tiers {5,10} and {10,25} give {5,10,25}. A null or empty
        /// list gives an empty result.
        /// </summary>
        public List<short> ObtenerListaEscaladosKg(List<OfertaLinea> lineas)
        {
            List<short> lista = new List<short>();
            if (lineas != null && lineas.Count > 0)
            {
                lineas.ToList().ForEach(l => { lista = lista.Concat(l.EscaladosKgLinea).ToList(); });
                lista = lista.Distinct().OrderBy(i => i).ToList(); //-- Ordenamos
            }
            return lista;
        }

        public void ActualizarFechas(DateTime fechaImpresion)
        {
            FechaImpresion = fechaImpresion;
            FechaEntrega = FechaInicioVigencia;
            // The end date is computed after FechaEntrega has been replaced, so the estimate
            // counts from the normalized start. An end date that is already stored is kept.
            FechaFinVigencia = FechaFinVigenciaEstimada;
        }
        #endregion
    }
}
