namespace FENREVIA.Ofertas.Negocio
{
   using FENREVIA.Shared.Common.Interfaces;

   /// <summary>
   /// Sends the offers' notifications through the channel it is given.
   /// </summary>
   public class NotificadorOferta
   {
      public void Notificar(ICanalNotificacion canal)
      {
         canal.Enviar();
      }
   }
}
