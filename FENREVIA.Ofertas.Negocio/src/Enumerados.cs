/*
 * Numeric codes for price kinds, offer value types and calculation criteria; each member has an
 * explicit value, so reordering members does not change their numbers.
 */
namespace FENREVIA.Ofertas.Negocio
{
    public enum Precios
    {
        Ninguno = 0,
        Minimo = 1,
        Recomendado = 2,
        Coste = 3
    }

    /// <summary>
    /// Tipo de valor de la oferta
    /// </summary>
    public enum TiposValor
    {
        Ninguno = 0,
        ValorFinal = 1,
        Incremento = 2,
        Porcentaje = 3
    }

    public enum Criterios
    {
        ValoresCalculo = 1,
        Polimero = 2,
        Distribuidor = 3,
        AjusteEscaladoKg = 4,
        Area = 5,
        Comisionista = 6
    }
}
