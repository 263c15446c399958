/*
 * Serves the technical-document features: searches return document lists and report methods return
 * a rendered file as bytes. A search first passes the user's article code through the adapter's
 * filter conversion and then queries a new DocumentoDataProvider. A report derives the
 * delivery-note code and, for every report except quality control, also the internal code and its
 * plant, then fills a typed dataset and hands it to the matching report provider. The adapter and
 * client repository are created once per instance; the other repositories and providers are
 * created on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.DT.Negocio.Datos;
using FENREVIA.DT.Informes;
using FENREVIA.DT.Informes.Datasources;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class DocumentacionTecnicaAPI
    {
        /// <summary>
        /// Shared by every method to turn the caller's article code into the code used to filter
        /// searches, the code printed on the delivery note, or the internal code.
        /// </summary>
        private CodigoArticuloAdaptador Adaptador { get; set; }
        /// <summary>
        /// Kept for the lifetime of the instance, so the query returned by SeleccionarClientes can
        /// still run after that method returns.
        /// </summary>
        private ClienteRepositorio RepositorioClientes { get; set; }

        #region Constructores

        public DocumentacionTecnicaAPI()
	    {
            Adaptador = new CodigoArticuloAdaptador();
            RepositorioClientes = new ClienteRepositorio();
	    }

        #endregion

        #region Consultas

        public List<Idioma> SeleccionarIdiomas()
        {
            IdiomaRepositorio repositorio = new IdiomaRepositorio();
            return repositorio.Seleccionar(i => true).ToList();
        }

        /// <summary>
        /// Only the search code is converted here. Unlike the safety-sheet, certificate and
        /// specification searches, this method does not overwrite CodigoArticuloAlbaran on the
        /// returned documents.
        /// </summary>
        public List<Documento> SeleccionarCertificadosCalidad(string codigoArticulo, string lote, string cliente)
        {
            codigoArticulo = Adaptador.CodigoArticuloFENREVIAFiltro(codigoArticulo);
            DocumentoDataProvider provider = new DocumentoDataProvider();
            return provider.SeleccionarCertificadosCalidad(codigoArticulo, lote, cliente);
        }

        public List<Documento> SeleccionarFichasTecnicas(string codigoArticulo, string cliente)
        {
            codigoArticulo = Adaptador.CodigoArticuloFENREVIAFiltro(codigoArticulo);
            DocumentoDataProvider provider = new DocumentoDataProvider();
            return provider.SeleccionarFichasTecnicas(codigoArticulo, cliente);
        }

        public List<Documento> SeleccionarHojasSeguridad(string codigoArticulo, string cliente)
        {
            codigoArticulo = Adaptador.CodigoArticuloFENREVIAFiltro(codigoArticulo);
            DocumentoDataProvider provider = new DocumentoDataProvider();
            List<Documento> documentos = provider.SeleccionarHojasSeguridad(codigoArticulo, cliente);

            // Actualizamos en idArticulo que se vea en el albarán segun el acuerdo con el cliente acordado
            documentos.ForEach(d => d.CodigoArticuloAlbaran = Adaptador.CodigoArticuloAlbaran(d.CodigoArticulo));

            return documentos;
        }

        public List<Documento> SeleccionarCertificados(string codigoArticulo, string cliente)
        {
            codigoArticulo = Adaptador.CodigoArticuloFENREVIAFiltro(codigoArticulo);
            DocumentoDataProvider provider = new DocumentoDataProvider();
            List<Documento> documentos = provider.SeleccionarCertificados(codigoArticulo, cliente);

            // Actualizamos en idArticulo que se vea en el albarán segun el acuerdo con el cliente acordado
            documentos.ForEach(d => d.CodigoArticuloAlbaran = Adaptador.CodigoArticuloAlbaran(d.CodigoArticulo));

            return documentos;
        }

        public List<Documento> SeleccionarEspecificaciones(string codigoArticulo, string cliente)
        {
            codigoArticulo = Adaptador.CodigoArticuloFENREVIAFiltro(codigoArticulo);
            DocumentoDataProvider provider = new DocumentoDataProvider();
            List<Documento> documentos = provider.SeleccionarEspecificaciones(codigoArticulo, cliente);

            // Actualizamos en idArticulo que se vea en el albarán segun el acuerdo con el cliente acordado
            documentos.ForEach(d => d.CodigoArticuloAlbaran = Adaptador.CodigoArticuloAlbaran(d.CodigoArticulo));

            return documentos;
        }

        #endregion 

        #region Generacion Informes

        /// <summary>
        /// Uses the article code as given, with no filter conversion, and needs no plant. The data
        /// provider builds the dataset and sets fileName through its out parameter, and the
        /// quality-control printer then renders it.
        /// </summary>
        public byte[] GenerarReportControlCalidad(string codigoArticulo, string lote, string cliente, out string fileName)
        {           
            DocumentoDataProvider provider = new DocumentoDataProvider();
            string codigoArticuloAlbaran = Adaptador.CodigoArticuloAlbaran(codigoArticulo);

            dsCertificadoCalidad ds = provider.ObtenerDatasourceControlCalidad(codigoArticulo, codigoArticuloAlbaran, lote, cliente, out fileName);

            ControlCalidadReportProvider printer = new ControlCalidadReportProvider();
            return printer.GenerarReport(ds);

        }

        /// <summary>
        /// The layout depends on the article type, which is decided from the internal code. The
        /// plant from the stored procedure goes to the data provider. idioma and calcularSiNoExiste
        /// are passed through unchanged, and idioma also reaches the printer.
        /// </summary>
        public byte[] GenerarReportFichaTecnica(string codigoArticulo, string idioma, bool calcularSiNoExiste, out string fileName)
        {
            DocumentoDataProvider provider = new DocumentoDataProvider();
            string codigoArticuloAlbaran = Adaptador.CodigoArticuloAlbaran(codigoArticulo);
            string codigoArticuloInterno = Adaptador.CodigoInterno(codigoArticulo);
            // Each report opens its own ArticuloRepositorio. The plant lookup parses the
            // procedure's result and throws when that result is empty.
            short planta = new ArticuloRepositorio().ObtenerPlantaArticulo(codigoArticuloInterno);

            // An internal code with no FibraDT record takes the plastic branch, including a code
            // that has no technical data at all.
            if (EsArticuloPlastico(codigoArticuloInterno))
            {
                dsFichaTecnicaPlastico ds = provider.ObtenerDatasourceFichaTecnicaPlastico(planta, codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste, out fileName);
                FichaTecnicaPlasticoReportProvider printer = new FichaTecnicaPlasticoReportProvider();
                return printer.GenerarReport(ds, idioma);
            }
            else
            {
                dsFichaTecnicaFibra ds = provider.ObtenerDatasourceFichaTecnicaFibra(planta, codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste, out fileName);
                FichaTecnicaFibraReportProvider printer = new FichaTecnicaFibraReportProvider();
                return printer.GenerarReport(ds, idioma);
            }
       }

        /// <summary>
        /// Derives the codes and plant the same way as the technical sheet, but there is a single
        /// layout and the internal code is also passed to the data provider.
        /// </summary>
        public byte[] GenerarReportHojaSeguridad(string codigoArticulo, string idioma, bool calcularSiNoExiste, out string fileName)
        {
            DocumentoDataProvider provider = new DocumentoDataProvider();
            string codigoArticuloAlbaran = Adaptador.CodigoArticuloAlbaran(codigoArticulo);
            string codigoArticuloInterno = Adaptador.CodigoInterno(codigoArticulo);
            short planta = new ArticuloRepositorio().ObtenerPlantaArticulo(codigoArticuloInterno);

            dsHojaSeguridad ds = provider.ObtenerDatasourceHojaSeguridad(planta, codigoArticulo, codigoArticuloAlbaran, codigoArticuloInterno, idioma, calcularSiNoExiste, out fileName);

            HojaSeguridadReportProvider printer = new HojaSeguridadReportProvider();
            return printer.GenerarReport(ds, idioma);
        }

        /// <summary>
        /// Follows the same sequence as the safety sheet and renders with the certificate printer.
        /// </summary>
        public byte[] GenerarReportCertificado(string codigoArticulo, string idioma, bool calcularSiNoExiste, out string fileName)
        {
            DocumentoDataProvider provider = new DocumentoDataProvider();
            string codigoArticuloAlbaran = Adaptador.CodigoArticuloAlbaran(codigoArticulo);
            string codigoArticuloInterno = Adaptador.CodigoInterno(codigoArticulo);
            short planta = new ArticuloRepositorio().ObtenerPlantaArticulo(codigoArticuloInterno);
            dsCertificado ds = provider.ObtenerDatasourceCertificado(planta, codigoArticulo, codigoArticuloAlbaran, codigoArticuloInterno, idioma, calcularSiNoExiste, out fileName);

            CertificadoReportProvider printer = new CertificadoReportProvider();
            return printer.GenerarReport(ds, idioma);
        }

        /// <summary>
        /// Takes no language or calculation flag. The dataset is built from the plant and the three
        /// codes, and the printer receives only the dataset.
        /// </summary>
        public byte[] GenerarReportEspecificaciones(string codigoArticulo, out string fileName)
        {
            DocumentoDataProvider provider = new DocumentoDataProvider();
            string codigoArticuloAlbaran = Adaptador.CodigoArticuloAlbaran(codigoArticulo);
            string codigoArticuloInterno = Adaptador.CodigoInterno(codigoArticulo);
            short planta = new ArticuloRepositorio().ObtenerPlantaArticulo(codigoArticuloInterno);
            dsEspecificaciones ds = provider.ObtenerDatasourceEspecificaciones(planta, codigoArticulo, codigoArticuloAlbaran, codigoArticuloInterno, out fileName);

            EspecificacionesReportProvider printer = new EspecificacionesReportProvider();
            return printer.GenerarReport(ds);
        }

        /// <summary>
        /// Returns true whenever the fibra repository finds nothing for the code. A code that is
        /// unknown to both tables therefore also counts as plastic.
        /// </summary>
        private bool EsArticuloPlastico(string codigoArticulo)
        {
            FibraDTRepositorio repositorio = new FibraDTRepositorio();
            return repositorio.Obtener(codigoArticulo) == null;
        }

        #endregion

        #region selección de documentos

        /// <summary>
        /// Passes the article code to the provider unchanged, while the Filtro variant below
        /// converts it first. Choose the variant that matches the kind of code the caller holds.
        /// </summary>
        public void RefrescarDatosSeleccionDocumentos(string cliente, string codigoArticulo, string lote, short idDocumento)
        {
            DocumentoDataProvider provider = new DocumentoDataProvider();
            provider.CargarDatosSeleccionDocumentos(cliente, codigoArticulo, lote, idDocumento);
        }

        public void RefrescarDatosSeleccionDocumentosFiltro(string cliente, string codigoArticuloBusqueda, string lote, short idDocumento)
        {
            DocumentoDataProvider provider = new DocumentoDataProvider();
            codigoArticuloBusqueda = Adaptador.CodigoArticuloFENREVIAFiltro(codigoArticuloBusqueda);
            provider.CargarDatosSeleccionDocumentos(cliente, codigoArticuloBusqueda, lote, idDocumento);
        }

        #endregion 

        #region clientes

        public System.Linq.IQueryable<Cliente> SeleccionarClientes(string filtro)
        {
           // Matches the text anywhere in the description or in the client id. The query is not
           // run here; it runs against RepositorioClientes when the caller enumerates the result.
           return  RepositorioClientes.Seleccionar(x => x.Descripcion.Contains(filtro) || x.IdCliente.Contains(filtro));
        }

        #endregion
    }
}
