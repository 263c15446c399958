namespace FENREVIA.Ofertas.Negocio
{
   using System.Collections.Generic;

   using FENREVIA.Ofertas.Negocio.API;

   /// <summary>
   /// Works out who receives the offer and tariff mails.
   /// </summary>
   public static class OfertasEmailHelper
   {
      /// <summary>
      /// The customer's representative, and the assistant: the customer's assistant mail when
      /// sending to assistants is on, otherwise the dummy address (if any). Addresses are joined
      /// with ';'.
      /// </summary>
      public static string ObtenerDestinatariosEnvio(bool enviarAsistente, string mailAsistente, string mailDummy, string idRepresentante)
      {
         var destinatarios = new List<string>();

         var representante = new RepresentanteAPI().ObtenerRepresentante(idRepresentante);
         if (representante != null && !string.IsNullOrWhiteSpace(representante.Email))
         {
            destinatarios.Add(representante.Email);
         }

         var asistente = enviarAsistente ? mailAsistente : mailDummy;
         if (!string.IsNullOrWhiteSpace(asistente))
         {
            destinatarios.Add(asistente);
         }

         return string.Join(";", destinatarios);
      }
   }
}
