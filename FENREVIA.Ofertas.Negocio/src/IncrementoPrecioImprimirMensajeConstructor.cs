/*
 * Supplies the subject, body and attachments of the price-increase email through
 * IMensajeConstructor, formatting both texts with the client name given at construction.
 */
namespace FENREVIA.Ofertas.Negocio
{
   using System.Collections.Generic;

   using FENREVIA.Ofertas.Recursos.Textos;
   using FENREVIA.Shared.Common.Interfaces;

   public class IncrementoPrecioImprimirMensajeConstructor : IMensajeConstructor
   {
      private readonly string _cliente;
      private readonly List<string> _adjuntos;

      public IncrementoPrecioImprimirMensajeConstructor(string cliente, List<string> adjuntos)
      {
         this._cliente = cliente;
         this._adjuntos = adjuntos;
      }

      public string ObtenerMensaje()
      {
         return string.Format(Mensajes.MensajeEmailIncrementoPrecio, this._cliente);
      }

      public string ObtenerTitulo()
      {
         return string.Format(Mensajes.TituloEmailIncrementoPrecio, this._cliente);
      }

      public List<string> ObtenerAdjuntos()
      {
         // Returns the caller's list itself, so later changes to it show up here.
         return this._adjuntos;
      }
   }
}
