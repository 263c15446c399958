using System;

namespace FENREVIA.Ofertas.Negocio.Datos
{
    public interface IRepositorioManager : IDisposable
    {
        /// <summary>
        /// Actualiza la base de datos.
        /// </summary>
        /// <returns>El número de registros afectados.</returns>
        int SaveChanges();
    }
}
