/*
 * Holds recommended prices as decimal amounts keyed by a short value.
 */
using System.Collections.Generic;

namespace FENREVIA.OfertasAPP.Negocio.Model
{
  public  class DatosPrecio
    {
        public Dictionary<short,decimal> Recomendado { get; set; }
    }
}
