/*
 * Customer record read through the Clientes set, with its identity and a short Estado. It also
 * holds sector, market and process ids, country and zone, and two representative ids with one
 * representative name. A responsible id, assistant id, name and mail, shipping and payment terms,
 * language and group follow.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class Cliente
    {
        public string IdCliente { get; set; }
        public string Nombre { get; set; }
        public short Estado { get; set; }
        public string IdSector { get; set; }
        public string IdMercado { get; set; }
        public string IdProcceso { get; set; }
        public string Pais { get; set; }
        public string Zona { get; set; }
        public string IdRepresentante { get; set; }
        public string Representante { get; set; }
        public string IdRepresentante2 { get; set; }
        public string IdResponsable { get; set; }
        public string IdAsistente { get; set; }
        public string Asistente { get; set; }
        public string MailAsistente { get; set; }
        public string CondicionesEnvio { get; set; }
        public string CondicionesPago { get; set; }
        public string Idioma { get; set; }
        public string Grupo { get; set; }
    }
}
