/*
 * Plain data holder for a representative: Id, IdRepresentante, Nombre and Email strings.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    public class Representante
    {
        public string Id { get; set; }
        public string IdRepresentante { get; set; }
        public string Nombre { get; set; }
        public string Email { get; set; }
    }
}
