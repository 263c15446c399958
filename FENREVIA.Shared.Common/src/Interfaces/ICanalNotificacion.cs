namespace FENREVIA.Shared.Common.Interfaces
{
    /// <summary>
    /// A way of delivering a notification.
    /// </summary>
    public interface ICanalNotificacion
    {
        void Enviar();
    }
}
