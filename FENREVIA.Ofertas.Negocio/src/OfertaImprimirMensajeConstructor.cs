namespace FENREVIA.Ofertas.Negocio
{
   using System.Collections.Generic;

   using FENREVIA.Ofertas.Negocio.Modelo;
   using FENREVIA.Ofertas.Recursos.Textos;
   using FENREVIA.Shared.Common.Interfaces;

   /// <summary>
   /// Supplies the subject, body and attachments of the printed-offer e-mail; both texts are
   /// resource formats with the offer id as {0} and its description as {1}.
   /// </summary>
   public class OfertaImprimirMensajeConstructor : IMensajeConstructor
   {
      private readonly Oferta _oferta;
      private readonly List<string> _adjuntos;

      public OfertaImprimirMensajeConstructor(Oferta oferta, List<string> adjuntos)
      {
         this._oferta = oferta;
         this._adjuntos = adjuntos;
      }

      public string ObtenerMensaje()
      {
         return string.Format(Mensajes.MensajeEmailOferta, this._oferta.IdOferta, this._oferta.Descripcion);
      }

      public string ObtenerTitulo()
      {
         return string.Format(Mensajes.TituloEmailOferta, this._oferta.IdOferta, this._oferta.Descripcion);
      }

      public List<string> ObtenerAdjuntos()
      {
         return this._adjuntos;
      }
   }
}
