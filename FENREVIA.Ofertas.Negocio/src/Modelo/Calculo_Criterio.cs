namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// A criterion used by a calculation.
    /// </summary>
    public class Calculo_Criterio
    {
        public short IdCalculo { get; set; }
        public short IdCriterio { get; set; }
    
        public virtual Calculo Calculo { get; set; }
    }
}
