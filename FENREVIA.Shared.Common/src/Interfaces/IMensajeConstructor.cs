using System.Collections.Generic;

namespace FENREVIA.Shared.Common.Interfaces
{
    /// <summary>
    /// Supplies the subject, body and attachment paths of a notification.
    /// </summary>
    public interface IMensajeConstructor
    {
        string ObtenerTitulo();
        string ObtenerMensaje();
        List<string> ObtenerAdjuntos();
    }
}
