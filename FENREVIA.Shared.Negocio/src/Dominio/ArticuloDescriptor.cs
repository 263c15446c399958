using FENREVIA.Shared.Negocio.Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENREVIA.Shared.Negocio.Dominio
{
    /// <summary>
    /// Derives product trade names and the article code shown on delivery notes.
    /// </summary>
    class ArticuloDescriptor
    {
        public const string NombreComercialALCOLOR = "ALCOLOR";
        public const string NombreComercialADERSOL = "ADERSOL";
        public const string NombreComercialCROMOFIX = "CROMOFIX";
        public const string NombreComercialREINVENT = "REINVENT";
        /// <summary>
        /// Internal codes starting with "7" are shown as "7-" followed by the rest of the code.
        /// </summary>
        public const string CodigoArticuloPrefijoIbiInterno = "7";
        public const string CodigoArticuloPrefijoIbiAlbaran = "7-";
        /// <summary>
        /// The prefix "9" is dropped entirely on delivery notes, because its replacement is empty.
        /// </summary>
        public const string CodigoArticuloPrefijoMdRInterno = "9";
        public const string CodigoArticuloPrefijoMdRAlbaran = "";

        /// <summary>
        /// Calcula el nombre comercial de un artículo
        /// </summary>
        /// <remarks>
        /// Codigos artículo:
        ///   - 0 OÁCIDOS
        ///   - 6 NÁQUEL
        ///   - 7 CROMO
        ///   - 9 BARNICES
        /// Codigos de grupos tecnológicos:
        ///   - CrC TRICROMICOS
        ///   - CrM MECANOTINTING
        ///   - CrR REGENERACION
        ///   - OaA CLASICOS
        ///   - OaN NATURALIX
        ///   - NiC CROMICOS
        ///   - NiNA NIQUELADO QUIMICO
        ///   - NiR REGENERACION
        ///   - CuA CLASICOS
        ///   - CuB BRILLANTES
        ///   - CuE EMPAVONANTE
        ///   - CuR REGENERACION
        ///   - ZnA ALCALIS
        ///   - ZnN NEUTROS
        ///   - ZnR REGENERACION
        ///   - PASIV PASIVADORES
        ///   - DQO DESENGRASE QUIMICO
        ///   - MIXTO TECNOLOGIAS MIXTAS
        ///   - DUP DUPLEX
        /// Codigos de Grupo de Articulos
        ///   - ZMASB SUBPRODUCTOS OXIACIDOS
        ///   - ZNPVC PRODUCTOS OXIACIDOS NPVC
        ///   - ZOABS SUBPRODUCTOS OXIACIDOS
        ///   - ZOACD CLASICOS DECORATIVOS
        ///   - ZOACI CLASICOS INDUSTRIALES
        ///   - ZOAN NATURALIX
        ///   - ZOAR REGENERACION OXIACIDOS
        ///   - ZOAS SUBPRODUCTOS OXIACIDOS
        ///   - ZCOLP SUBPRODUCTOS OXIACIDOS
        ///   - ZIGL PRODUCTOS OXIACIDOS VIDRIO
        ///   - ZREC MATERIAS PRIMAS RECICLADO
        ///   - ZTENY PRODUCTO ECOLOGICO ZINC-HIERRO
        ///   - ZNIQ NIQUELADO FOSFORADO QUIMICO
        ///   - ZCRBAN CROMADO BRILLANTE DE ACERO
        ///   - ZCRTDC TRICROMICOS DECORATIVOS
        ///   - ZCRTFC TRES-EN-UNO FOSFORO CROMO
        ///   - ZCRTTR TRICROMICOS TIENDAS DECORATIVOS
        ///   - ZCRTN TRICROMICOS OFERTA GENERAL
        ///   - ZCRTNDC TRICROMICOS DEC. TRIVALENTE
        ///   - ZCRTNFC TRICROMICOS FOSFORO CROMO AMPLIA GAMA
        ///   - ZCRTNFI TRICROMICOS FOSFORO CROMO TRIVALENTE
        ///   - ZCRTNI TRICROMICOS INDUSTRIALES
        ///   - ZCRTNM TRICROMICOS METECNO
        ///   - ZCRTNR1 TRICROMICOS NORMAL
        ///   - ZCRTNR2 TRICROMICOS NORMAL
        /// </remarks>
        internal string NombreComercial(string codigoArticulo, string grupoTecnologico, string subgrupoTecnologico, string grupoProducto, string descripcionArticulo)
        {
            // Nulls become empty and spaces are trimmed, so every comparison below is exact on
            // trimmed text.
            codigoArticulo = (codigoArticulo ?? string.Empty).Trim();
            grupoTecnologico = (grupoTecnologico ?? string.Empty).Trim();
            subgrupoTecnologico = (subgrupoTecnologico ?? string.Empty).Trim();
            grupoProducto = (grupoProducto ?? string.Empty).Trim();
            descripcionArticulo = (descripcionArticulo ?? string.Empty).Trim();

            // nombre comercial reinvent para los subproductos con sub-tecnología LG
            if (subgrupoTecnologico == "LG") return $"{NombreComercialREINVENT} {descripcionArticulo}";

            //pertenecer a los siguientes grupos de productos
            var gruposProducto = new List<string>() { "ZMASB", "ZIGL", "ZCOLP", "ZTENY" };

            //si no está que devuelva la descripción
            if (string.IsNullOrEmpty(codigoArticulo) || !gruposProducto.Contains(grupoProducto)) return descripcionArticulo;

            //codigos que pueden ser alcolor
            var codigosAlcolor = new List<string> { "0", "6", "7" };
            // Adersol and Cromofix accept the same leading digits. Adersol is tested first because
            // it also requires an NPVC technology; otherwise Cromofix would take those products.
            var codigosAdersol = new List<string> { "6", "7", "9" };
            var codigosCromofix = new List<string> { "6", "7", "9" };

            // Technology groups that make a product with code starting 0, 6 or 7 an Alcolor
            // product.
            var tecnologiasIbi = new List<string> { "OABS110", "COLP110", "COLP120", "TPU030", "TPU110", "EMA110" };
            var tecnologiasMdNpvc = new List<string> { "NPVC", "NPVC10", "NPVC20", "NPVC21" };

            //si es alcolor
            if (codigosAlcolor.Contains(codigoArticulo.First().ToString()))
            {
                // ZTENY products get Alcolor whatever their technology. Example: code "0123",
                // group ZTENY gives "ALCOLOR" plus the description.
                if (grupoProducto == "ZTENY" || tecnologiasIbi.Contains(grupoTecnologico))
                {
                    return $"{NombreComercialALCOLOR} {descripcionArticulo}";
                }
            }

            //si es adersol
            if (codigosAdersol.Contains(codigoArticulo.First().ToString()) && tecnologiasMdNpvc.Contains(grupoTecnologico))
            {
                // Example: code "9001", technology NPVC10, group ZIGL gives "ADERSOL" plus the
                // description.
                return $"{NombreComercialADERSOL} {descripcionArticulo}";
            }

            //si es cromofix
            if (codigosCromofix.Contains(codigoArticulo.First().ToString()))
            {
                // Any code starting with 6, 7 or 9 in the listed groups that reaches this point is
                // Cromofix. Example: code "9001" with technology OABS110 gives "CROMOFIX" plus the
                // description.
                return $"{NombreComercialCROMOFIX} {descripcionArticulo}";
            }

            //sino se cumple ninguna de las condiciones
            return descripcionArticulo;
        }

        /// <summary>
        /// Obtiene la referencia a mostrar en albarán y PDF de oferta proveniente del código de artículo interno.
        /// Para los productos IBI sustituye el '7' del inicio por '7-' y para los MdR retira el '9' del inicio
        /// </summary>
        internal string CodigoArticuloAlbaran(string codigoArticulo)
        {
            // Blank or null codes are returned unchanged, without trimming.
            if (!string.IsNullOrWhiteSpace(codigoArticulo))
            {
                codigoArticulo = codigoArticulo.Trim();
                if (codigoArticulo.StartsWith(CodigoArticuloPrefijoIbiInterno))
                {
                    // Example: "71234" becomes "7-1234".
                    return CodigoArticuloPrefijoIbiAlbaran + codigoArticulo.Substring(CodigoArticuloPrefijoIbiInterno.Length);
                }
                else if (codigoArticulo.StartsWith(CodigoArticuloPrefijoMdRInterno))
                {
                    // Example: "91234" becomes "1234".
                    return CodigoArticuloPrefijoMdRAlbaran + codigoArticulo.Substring(CodigoArticuloPrefijoMdRInterno.Length);
                }
            }
            // Codes with any other leading character come back trimmed but otherwise unchanged.
            return codigoArticulo;
        }
    }
}
