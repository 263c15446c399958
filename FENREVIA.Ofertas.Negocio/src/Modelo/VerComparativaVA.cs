namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Consulta comparativa VA
    /// </summary>
    public enum VerComparativaVA
    {
        /// <summary>
        /// Mostrar todos los artículos simulacro tarifa.
        /// </summary>
        Todos = 0,

        /// <summary>
        /// Mostrar solo artículos simulacro tarifa donde la tarifa haya variado su importe
        /// positivamente entre consulta y la fecha inicio de la tarifa en más del importe
        /// indicado en Cta.Resultados.Máximo (modificable en pantalla).
        /// </summary>
        DiferenciaEuroKg = 1,

        /// <summary>
        /// Mostrar solo artículos simulacro tarifa donde la tarifa haya variado su importe
        /// negativamente entre consulta y la fecha inicio de la tarifa en más del importe
        /// indicado en Cta.Resultados.Máximo (modificable en pantalla).
        /// </summary>
        DiferenciaEuroKgNegativa = 2,

        /// <summary>
        /// Mostrar solo artículos simulacro tarifa donde la tarifa haya variado su import
        /// positivamente entre consulta y la fecha inicio de la tarifa en más del VA indicado
        /// en Cta.Resultados.Máximo (modificable en pantalla).
        /// </summary>
        DiferenciaVA = 3,

        /// <summary>
        /// Mostrar solo artículos simulacro tarifa donde la tarifa haya variado su importe
        /// negativamente entre consulta y la fecha inicio de la tarifa en más del VA indicado
        /// en Cta.Resultados.Máximo (modificable en pantalla).
        /// </summary>
        DiferenciaVANegativa = 4
    }
}
