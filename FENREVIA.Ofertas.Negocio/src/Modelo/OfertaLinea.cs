/*
 * Holds one offer line. Its tiered prices live as OfertaLineaPrecio rows keyed by IdEscaladoKg,
 * and a separate PrecioUnico field holds a single price. The PrecioKgN properties and
 * PrecioKg/SetPrecioKg read and write those rows, sending the ListaEscaladosKg.EscaladoPrecioUnico
 * id to PrecioUnico instead. ObtenerPrecio picks the price for CantidadEstimada, which feeds the
 * estimated amount and value-added figures.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FENREVIA.Ofertas.Negocio.Datos;
    
    public class OfertaLinea
    {
        /// <summary>
        /// Starting with empty collections lets SetPrecioKg add rows and the price getters search a
        /// new line without null checks failing.
        /// </summary>
        public OfertaLinea()
        {
            this.OfertaLineaPrecios = new HashSet<OfertaLineaPrecio>();
            this.OfertaLineaPrecioCalculados = new HashSet<OfertaLineaPrecioCalculado>();
        }
    
        public int IdOfertaLinea { get; set; }
        public int IdOferta { get; set; }
        public string IdArticulo { get; set; }
        public string UsuarioCreacion { get; set; }
        public Nullable<System.DateTime> FechaCreacion { get; set; }
        public string UsuarioModificacion { get; set; }
        public Nullable<System.DateTime> FechaModificacion { get; set; }
        public string Descripcion { get; set; }
        public string GrupoTecnologico { get; set; }
        public string GrupoProducto { get; set; }
        public Nullable<decimal> CantidadEstimada { get; set; }
        public Nullable<decimal> ImporteEstimado { get; set; }
        public Nullable<decimal> VAEstimado { get; set; }
        public string DescripcionAdicional { get; set; }
        public Nullable<short> IdAplicacion { get; set; }
        public string Area { get; set; }
        public Nullable<decimal> IncrementoNoDistribuidor { get; set; }
        public Nullable<decimal> Comision { get; set; }
        public string IdClienteFinal { get; set; }
        public Nullable<decimal> CosteMaterial { get; set; }
        public bool EsPrecioCatalogo { get; set; }
        public Nullable<System.DateTime> FechaCalculo { get; set; }
        public Nullable<short> IdPolimero { get; set; }
        public Nullable<decimal> PrecioUnico { get; set; }
        public bool EsArticuloPulverizado { get; set; }
    
        public virtual Oferta Oferta { get; set; }
        public virtual ICollection<OfertaLineaPrecio> OfertaLineaPrecios { get; set; }
        public virtual ICollection<OfertaLineaPrecioCalculado> OfertaLineaPrecioCalculados { get; set; }

        #region Propied. y Métodos de Ayuda

        /// <summary>
        /// Each fixed-tier property is a view over OfertaLineaPrecios, so assigning null deletes
        /// that tier's row and assigning a value creates or updates it.
        /// </summary>
        public Nullable<decimal> PrecioKg5 { get { return PrecioKg(5); } set { SetPrecioKg(5, value); } }
        public Nullable<decimal> PrecioKg10 { get { return PrecioKg(10); } set { SetPrecioKg(10, value); } }
        public Nullable<decimal> PrecioKg15 { get { return PrecioKg(15); } set { SetPrecioKg(15, value); } }
        public Nullable<decimal> PrecioKg25 { get { return PrecioKg(25); } set { SetPrecioKg(25, value); } }
        public Nullable<decimal> PrecioKg50 { get { return PrecioKg(50); } set { SetPrecioKg(50, value); } }
        public Nullable<decimal> PrecioKg100 { get { return PrecioKg(100); } set { SetPrecioKg(100, value); } }
        public Nullable<decimal> PrecioKg200 { get { return PrecioKg(200); } set { SetPrecioKg(200, value); } }
        public Nullable<decimal> PrecioKg500 { get { return PrecioKg(500); } set { SetPrecioKg(500, value); } }
        public Nullable<decimal> PrecioKg1000 { get { return PrecioKg(1000); } set { SetPrecioKg(1000, value); } }
        public Nullable<decimal> PrecioKg2000 { get { return PrecioKg(2000); } set { SetPrecioKg(2000, value); } }
        public Nullable<decimal> PrecioKg5000 { get { return PrecioKg(5000); } set { SetPrecioKg(5000, value); } }
        public Nullable<decimal> PrecioKg10000 { get { return PrecioKg(10000); } set { SetPrecioKg(10000, value); } }
        public Nullable<decimal> PrecioKg20000 { get { return PrecioKg(20000); } set { SetPrecioKg(20000, value); } }

        /// <summary>
        /// The EscaladoPrecioUnico id returns PrecioUnico even when that value is zero or negative.
        /// Any other id returns the first row with that id, or null when there is no such row or no
        /// collection.
        /// </summary>
        public Nullable<decimal> PrecioKg(short idEscaladoKg) {
            if (idEscaladoKg == Ofertas.Negocio.ListaEscaladosKg.EscaladoPrecioUnico) 
            {
                return PrecioUnico;
            }
            else if (OfertaLineaPrecios != null && OfertaLineaPrecios.Where(p => p.IdEscaladoKg == idEscaladoKg).Count() > 0)
            {
                return OfertaLineaPrecios.Where(p => p.IdEscaladoKg == idEscaladoKg).Select(p => p.Valor).FirstOrDefault();
            }
            return null; 
        }

        /// <summary>
        /// An existing row gets the new value, or is removed when the value is null. A missing row
        /// is added only for a non-null value, with just IdEscaladoKg and Valor set. Only the first
        /// row with a matching id is touched.
        /// </summary>
        public void SetPrecioKg(short idEscaladoKg, Nullable<decimal> valor)
        {
            if (idEscaladoKg == Ofertas.Negocio.ListaEscaladosKg.EscaladoPrecioUnico) 
            {
                PrecioUnico = valor;
            }
            else
            {
                if (OfertaLineaPrecios == null) { OfertaLineaPrecios = new List<OfertaLineaPrecio>(); }
                OfertaLineaPrecio o = OfertaLineaPrecios.Where(p => p.IdEscaladoKg == idEscaladoKg).FirstOrDefault();
                if (o != null)
                {
                    if (valor.HasValue) { o.Valor = valor.Value; }
                    else { OfertaLineaPrecios.Remove(o); }
                }
                else { if (valor.HasValue) { OfertaLineaPrecios.Add(new OfertaLineaPrecio() { IdEscaladoKg = idEscaladoKg, Valor =  valor.Value }); } }
            }
        }

        /// <summary>
        /// A positive PrecioUnico hides any tier rows and yields only the single-price id.
        /// Otherwise the ids are sorted but not deduplicated, and Oferta.ObtenerListaEscaladosKg
        /// removes the duplicates.
        /// </summary>
        public List<short> EscaladosKgLinea {
            get
            {
                if (EsPrecioUnico)
                {
                    return new List<short>() { Ofertas.Negocio.ListaEscaladosKg.EscaladoPrecioUnico };
                }
                else if (OfertaLineaPrecios != null && OfertaLineaPrecios.Count > 0)
                {
                    return OfertaLineaPrecios.Select(l => l.IdEscaladoKg).OrderBy(l => l).ToList();
                }
                else return new List<short>();
            }
        }

        /// <summary>
        /// Only tier rows are considered; PrecioUnico is ignored, so a single-price line with no
        /// rows gives null.
        /// </summary>
        public Nullable<short> MinimoEscaladosKgInformado {
            get
            {
                if (OfertaLineaPrecios != null && OfertaLineaPrecios.Count > 0)
                {
                    return OfertaLineaPrecios.Min(p => p.IdEscaladoKg);
                }
                else return null;
            }
        }

        /// <summary>
        /// A zero or negative PrecioUnico counts as no single price here, although PrecioKg still
        /// returns it for the single-price id.
        /// </summary>
        public bool EsPrecioUnico { get { return PrecioUnico.HasValue && PrecioUnico.Value > 0; } }

        public Nullable<decimal> VAEstimadoPorcentaje
        {
            get
            {
                // With VAEstimado 30 and ImporteEstimado 120 the result is 25. An amount of zero
                // or below gives null, which avoids dividing by zero.
                if (ImporteEstimado.HasValue && VAEstimado.HasValue && ImporteEstimado.Value > 0) { return (100 * VAEstimado.Value) / ImporteEstimado.Value; }
                return null;
            }
        }

        public Nullable<decimal> ImporteEstimadoCalculado
        {
            get
            {
                var valor = ObtenerPrecio();
                if (valor.HasValue && CantidadEstimada.HasValue)
                {
                    // Example: a quantity of 200 at a price of 4.5 gives 900.
                    return CantidadEstimada.Value * (decimal)valor;
                }
                return null;
            }
        }

        public Nullable<decimal> VAEstimadoCalculado
        {
            get
            {
                var valor = ObtenerPrecio();
                // Requires a positive CosteMaterial. A quantity of 100, a price of 4.5 and a cost
                // of 3 give 100 × 1.5 = 150.
                if (valor.HasValue && CantidadEstimada.HasValue && CosteMaterial.HasValue && CosteMaterial.Value > 0)
                {
                    return CantidadEstimada.Value * ((decimal)valor - CosteMaterial.Value);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns null without an estimated quantity. A positive PrecioUnico wins. Otherwise the
        /// method walks the EscaladosKgPulverizados tiers that do not exceed the quantity, from
        /// largest to smallest, and returns the first one that has a row. If that list held 25, 50,
        /// 100 and 200 and rows existed for 25 and 50, a quantity of 120 would try 100 and then
        /// return the price for 50. A quantity below every tier gives null.
        /// </summary>
        private Nullable<decimal> ObtenerPrecio()
        {
            if (CantidadEstimada.HasValue)
            {
                if (EsPrecioUnico) { return PrecioUnico; }
                if (OfertaLineaPrecios != null)
                {
                    // The short tier is lifted to decimal? for the comparison; CantidadEstimada is
                    // known to have a value at this point.
                    List<short> lista = Ofertas.Negocio.ListaEscaladosKg.EscaladosKgPulverizados.Where(e => e <= CantidadEstimada).OrderByDescending(e => e).ToList();
                    foreach (short idEscaladoKg in lista)
                    {
                        OfertaLineaPrecio o = OfertaLineaPrecios.Where(p => p.IdEscaladoKg == idEscaladoKg).FirstOrDefault();
                        if (o != null) { return o.Valor; }
                    }
                }
            }
            return null;
        }
        #endregion

    }
}
