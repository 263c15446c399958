/*
 * Plain customer record with a string id and description, exposed through the Clientes set.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class Cliente
    {
        public string IdCliente
        {
            get;
            set;
        }

        public string Descripcion
        {
            get;
            set;
        }
    }
}
