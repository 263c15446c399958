/*
 * Marks an offer as integrated into M3. The repository integration runs first, then the
 * IntegradaM3 flag is saved through the same RepositorioManager; any failure is logged and
 * rethrown.
 */
namespace FENREVIA.Ofertas.Negocio
{
   using System;

   using FENREVIA.Ofertas.Negocio.Datos;
   using FENREVIA.Ofertas.Negocio.Modelo;
   using FENREVIA.Shared.Common;

   public class IntegradorOfertasM3
   {
      #region Methods

      internal void GuardarOfertaM3(Oferta oferta)
      {
         Logger.Info(string.Format("Inicio Guardar Oferta M3: {0} ", oferta.IdOferta));

         using (RepositorioManager repoMgr = new RepositorioManager(new OfertasEntities()))
         {
            try
            {
               repoMgr.Ofertas.IntegrarOfertaM3(oferta.IdOferta);

               // Set only after IntegrarOfertaM3 returns; if saving then fails, the in-memory
               // offer still reads true.
               oferta.IntegradaM3 = true;
               repoMgr.Ofertas.Modificar(oferta);
               repoMgr.SaveChanges();

               Logger.Info(string.Format("Fin Guardar Oferta M3: {0} ", oferta.IdOferta));
            }
            catch (Exception ex)
            {
               Logger.Error("Error integrar M3", ex);
               throw;
            }
         }
      }

      #endregion
   }
}
