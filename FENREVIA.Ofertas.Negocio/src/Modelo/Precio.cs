namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// A price record whose per-tier values live in PreciosEscalado keyed by tier in kilograms; the
    /// PrecioKgN properties are views over that dictionary.
    /// </summary>
    public class Precio
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Precio()
        {
            // Created here so the tier properties work on a new instance; assigning null to
            // PreciosEscalado later makes every tier getter and setter throw.
            PreciosEscalado = new Dictionary<Int16, Decimal>();
        }

        /// <summary>
        /// Obtiene o establece el orden del precio.
        /// </summary>
        public Int16 Orden { get; set; }

        /// <summary>
        /// Obtiene o establece si el precio es vigente.
        /// </summary>
        public Boolean EsVigente { get; set; }
                
        /// <summary>
        /// Obtiene o establece el tipo de tarifa del precio.
        /// </summary>
        public String TipoTarifa { get; set; }

        /// <summary>
        /// Obtiene o establece el origen del precio.
        /// </summary>
        public String OrigenPrecio { get; set; }

        /// <summary>
        /// Obtiene o establece el cliente del precio.
        /// </summary>
        public String Cliente { get; set; }        
        
        /// <summary>
        /// Obtiene o establece la moneda del precio.
        /// </summary>
        public String Moneda { get; set; }

        /// <summary>
        /// Obtiene o establece la fecha de inicio de vigencia del precio.
        /// </summary>
        public DateTime FechaInicio { get; set; }

        /// <summary>
        /// Obtiene o establece la fecha de fin de vigencia del precio.
        /// </summary>
        public DateTime FechaFin { get; set; }

        /// <summary>
        /// Obtiene o establece un diccionario con los precios de cada escalado.
        /// Esos mismos precios se pueden obtener con las propiedades PrecioKg5000, PrecioKg10000...
        /// </summary>        
        public Dictionary<Int16, Decimal> PreciosEscalado { get; set; }

        /// <summary>
        /// Obtiene o establece el el precio de 25kg.
        /// </summary>
        public Decimal? PrecioKg25 { get => PrecioKg(25); set => SetPrecioKg(25, value); }

        /// <summary>
        /// Obtiene o establece el el precio de 50kg.
        /// </summary>
        public Decimal? PrecioKg50 { get => PrecioKg(50); set => SetPrecioKg(50, value); }

        /// <summary>
        /// Obtiene o establece el el precio de 100kg.
        /// </summary>
        public Decimal? PrecioKg100 { get => PrecioKg(100); set => SetPrecioKg(100, value); }

        /// <summary>
        /// Obtiene o establece el el precio de 200kg.
        /// </summary>
        public Decimal? PrecioKg200 { get => PrecioKg(200); set => SetPrecioKg(200, value); }

        /// <summary>
        /// Obtiene o establece el el precio de 500kg.
        /// </summary>
        public Decimal? PrecioKg500 { get => PrecioKg(500); set => SetPrecioKg(500, value); }

        /// <summary>
        /// Obtiene o establece el el precio de 1000kg.
        /// </summary>
        public Decimal? PrecioKg1000 { get => PrecioKg(1000); set => SetPrecioKg(1000, value); }

        /// <summary>
        /// Obtiene o establece el el precio de 2000kg.
        /// </summary>
        public Decimal? PrecioKg2000 { get => PrecioKg(2000); set => SetPrecioKg(2000, value); }
        
        /// <summary>
        /// Obtiene o establece el el precio de 5000kg.
        /// </summary>
        public Decimal? PrecioKg5000 { get => PrecioKg(5000); set => SetPrecioKg(5000, value); }

        /// <summary>
        /// Obtiene o establece el el precio de 10000kg.
        /// </summary>
        public Decimal? PrecioKg10000 { get => PrecioKg(10000); set => SetPrecioKg(10000, value); }

        /// <summary>
        /// Obtiene o establece el el precio de 20000kg.
        /// </summary>
        public Decimal? PrecioKg20000 { get => PrecioKg(20000); set => SetPrecioKg(20000, value); }

        /// <summary>
        /// Obtiene el precio del escaldo indicado.
        /// </summary>
        /// <param name="idEscaladoKg">Escaldo a devolver.</param>
        /// <returns>Precio del escalado.</returns>
        private Decimal? PrecioKg(Int16 idEscaladoKg)
        {
            // An absent tier reads as null, so callers cannot tell a missing tier from one never
            // loaded.
            return PreciosEscalado.ContainsKey(idEscaladoKg)?new Nullable<Decimal>(PreciosEscalado[idEscaladoKg]): null;
        }

        /// <summary>
        /// Asigna el precio del escalado indicado.
        /// </summary>
        /// <param name="idEscaladoKg">Escalado.</param>
        /// <param name="value">Valor a asignar.</param>
        private void SetPrecioKg(Int16 idEscaladoKg, Decimal? value)
        {
            // Keeps the rule that null is never stored: a tier either has a value or has no key.
            if (PreciosEscalado.ContainsKey(idEscaladoKg))
            {
                if (value.HasValue)
                {
                    PreciosEscalado[idEscaladoKg] = value.Value;
                }
                else
                {
                    // Setting a tier to null removes it, so a later read of that tier returns null
                    // and it no longer counts among the entries.
                    PreciosEscalado.Remove(idEscaladoKg);
                }
            }
            else
            {
                if (value.HasValue)
                {
                    // Only tiers given a value are added; setting null on an absent tier changes
                    // nothing.
                    PreciosEscalado.Add(idEscaladoKg, value.Value);
                }                
            }
        }
    }
}
