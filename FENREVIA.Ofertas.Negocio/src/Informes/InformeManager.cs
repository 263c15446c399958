/*
 * Builds PDF documents for an offer, a tariff list and a price increase list with Crystal Reports.
 * Each public method fills a typed dataset through a private Fill method and binds it to its
 * report. It then sets every text parameter that GestorTextosReport returns for the document and
 * language, and exports to the given file. The static constructor registers the three resource
 * managers before any instance is used. The tariff and increase datasets read weight tiers from
 * the DataTable columns starting at columnaPrimerEscaladoKg. They keep only columns holding some
 * value, at most Max_EscaladosKg of them. The offer dataset takes its tiers from the offer's
 * lines.
 */
#region Using
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FENREVIA.Ofertas.Negocio.API;
using FENREVIA.Ofertas.Negocio.Datos;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Negocio.API;
using FENREVIA.Shared.Negocio.Modelo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
#endregion

namespace FENREVIA.Ofertas.Negocio.Informes
{
	public class InformeManager
	{
		#region Variables
		/// <summary>
		/// Máximo de escalados en kg que pueden imprimirse en el informe
		/// </summary>
		private const int Max_EscaladosKg = 11;
		#endregion

		/// <summary>
		/// Names the text sets of the documents for GestorTextosReport.
		/// </summary>
		static InformeManager()
		{
			// Runs once, before the first use of the class, so each ObtenerTexto call below finds
			// its document registered.
			GestorTextosReport.RegistrarDocumento((int)TextosNegocio.DocumentoOferta, DocOferta.ResourceManager);
			GestorTextosReport.RegistrarDocumento((int)TextosNegocio.DocumentoTarifa, DocTarifas.ResourceManager);
			GestorTextosReport.RegistrarDocumento((int)TextosNegocio.DocumentoIncrementoPrecios, DocIncrementoPrecios.ResourceManager);
		}

		#region Métodos públicos
		public void ImprimirOferta(Oferta oferta, List<string> articulosImprimir, Cliente cliente, Cliente clienteGrupo, FormaPago formaPago, CondicionEntrega condicionesEntrega, string filename)
		{
			Logger.Info(string.Format("Inicio Impresión oferta: {0}", oferta.IdOferta));

			GestorTextosReport gestorTextos = new GestorTextosReport();
			// Fetched before filling the dataset because FillOfertaDataset uses it as the label of
			// the single price tier.
			string textoPrecioUnico = gestorTextos.ObtenerTextoDocumento((int)TextosNegocio.DocumentoOferta, "PrecioUnico", oferta.Idioma);

			dsOferta dsInforme = FillOfertaDataset(oferta, articulosImprimir, cliente, clienteGrupo, formaPago, condicionesEntrega, textoPrecioUnico);

			using (crDocOferta informe = new crDocOferta())
			{
				informe.SetDataSource(dsInforme);
				informe.Refresh();
				List<KeyValuePair<string, string>> textosInforme = gestorTextos.ObtenerTextosDocumento((int)TextosNegocio.DocumentoOferta, oferta.Idioma);
				// Each key/value pair becomes one report parameter, so the report must declare a
				// parameter for each key returned.
				foreach (KeyValuePair<string, string> textoInforme in textosInforme)
				{
					informe.SetParameterValue(textoInforme.Key, textoInforme.Value);
				}

				// The report is disposed by the using block after export, including when export
				// throws.
				informe.ExportToDisk(ExportFormatType.PortableDocFormat, filename);

				Logger.Info(string.Format("Fin Impresión oferta: {0}", oferta.IdOferta));
			}
		}

		public void ImprimirTarifas(DataTable dt, int columnaPrimerEscaladoKg, FiltroConsultaTarifas filtro, string filename, bool verCabecera, bool agruparClienteFinal, string idioma)
		{
			GestorTextosReport gestorTextos = new GestorTextosReport();

			// verCabecera and agruparClienteFinal only set flags on the header row; they do not
			// filter rows.
			dsTarifas dsInforme = FillTarifaDataset(dt, columnaPrimerEscaladoKg, filtro, verCabecera, agruparClienteFinal);

			using (crDocTarifas informe = new crDocTarifas())
			{
				informe.SetDataSource(dsInforme);
				informe.Refresh();
				List<KeyValuePair<string, string>> textosInforme = gestorTextos.ObtenerTextosDocumento((int)TextosNegocio.DocumentoTarifa, idioma);
				foreach (KeyValuePair<string, string> textoInforme in textosInforme)
				{
					informe.SetParameterValue(textoInforme.Key, textoInforme.Value);
				}

				informe.ExportToDisk(ExportFormatType.PortableDocFormat, filename);
			}
		}

		public void ImprimirIncrementoPrecios(DataTable dt, Cliente cliente, int columnaPrimerEscaladoKg, string filename, string idioma)
		{
			GestorTextosReport gestorTextos = new GestorTextosReport();

			dsIncrementoPrecios dsInforme = FillIncrementoPreciosDataset(dt, columnaPrimerEscaladoKg);

			using (crDocIncrementoPrecios informe = new crDocIncrementoPrecios())
			{
				informe.SetDataSource(dsInforme);
				informe.Refresh();
				List<KeyValuePair<string, string>> textosInforme = gestorTextos.ObtenerTextosDocumento((int)TextosNegocio.DocumentoIncrementoPrecios, idioma);
				foreach (KeyValuePair<string, string> textoInforme in textosInforme)
				{
					informe.SetParameterValue(textoInforme.Key, textoInforme.Value);
				}

				informe.ExportToDisk(ExportFormatType.PortableDocFormat, filename);
			}
		}
		#endregion

		#region Métodos privados
		/// <summary>
		/// Builds one header row with IdInforme 1 and the tier labels, then one Tarifa row per
		/// input row. A tier label is the column name parsed as a decimal with the current culture
		/// and formatted "#,##0.##". For example, "1000" becomes "1,000" where the grouping
		/// separator is a comma. A name that does not parse is used as is.
		/// </summary>
		private dsIncrementoPrecios FillIncrementoPreciosDataset(DataTable dt, int columnaPrimerEscaladoKg)
		{
			dsIncrementoPrecios info = new dsIncrementoPrecios();

			ArticuloSharedAPI articuloAPI = new ArticuloSharedAPI();

			List<int> ixEscaladosValidos = ObtenerListaIndicesEscaladosValidos(dt, columnaPrimerEscaladoKg);

			dsIncrementoPrecios.InformeRow informe = info.Informe.NewInformeRow();
			informe.IdInforme = 1;
			// Bounded by both counts: with 14 valid columns only EscaladoKg1..11 are filled, and
			// with 3 only EscaladoKg1..3 are filled.
			for (int i = 0; i < Math.Min(Max_EscaladosKg, ixEscaladosValidos.Count); i++)
			{
				decimal pesoKg;
				if (decimal.TryParse(dt.Columns[ixEscaladosValidos[i]].ColumnName, out pesoKg))
				{
					informe["EscaladoKg" + (i + 1)] = string.Format("{0:#,##0.##}", pesoKg);
				}
				else
				{
					informe["EscaladoKg" + (i + 1)] = dt.Columns[ixEscaladosValidos[i]].ColumnName;
				}
			}
			info.Informe.AddInformeRow(informe);

			foreach (DataRow row in dt.Rows)
			{
				dsIncrementoPrecios.TarifaRow tarifa = info.Tarifa.NewTarifaRow();

				tarifa.GrupoCliente = row.Field<string>("GrupoCliente");
				tarifa.GrupoClienteDescripcion = row.Field<string>("GrupoClienteDescripcion");
				tarifa.Cliente = row.Field<string>("Cliente");
				tarifa.ClienteDescripcion = row.Field<string>("ClienteDescripcion");
				tarifa.ClienteFinal = row.Field<string>("ClienteFinal");
				tarifa.ClienteFinalDescripcion = row.Field<string>("ClienteFinalDescripcion");
				// The printed article code is converted from IdArticulo by CodigoArticuloAlbaran.
				tarifa.Articulo = articuloAPI.CodigoArticuloAlbaran(row.Field<string>("IdArticulo"));
				tarifa.ArticuloDescripcion = row.Field<string>("ArticuloDescripcion");
				tarifa.Moneda = row.Field<string>("Moneda");
				// Field<DateTime> throws on DBNull, so FechaInicio and FechaFin must be non-null
				// in every row.
				tarifa.FechaInicio = row.Field<DateTime>("FechaInicio");
				tarifa.FechaFin = row.Field<DateTime>("FechaFin");

				for (int i = 0; i < Math.Min(Max_EscaladosKg, ixEscaladosValidos.Count); i++)
				{
					// PrecioN takes the N-th valid column, not the N-th column after the first
					// tier. With tier columns 5, 6 and 7 where 6 is all null, Precio1 comes from 5
					// and Precio2 from 7. A null price is stored as DBNull.
					tarifa["Precio" + (i + 1)] = row.Field<decimal?>(ixEscaladosValidos[i]) ?? (object)DBNull.Value;
				}
				info.Tarifa.AddTarifaRow(tarifa);
			}

			return info;
		}

		private dsTarifas FillTarifaDataset(DataTable dt, int columnaPrimerEscaladoKg, FiltroConsultaTarifas filtro, bool verCabecera, bool agruparClienteFinal)
		{
			dsTarifas info = new dsTarifas();

			ArticuloSharedAPI articuloAPI = new ArticuloSharedAPI();

			List<int> ixEscaladosValidos = ObtenerListaIndicesEscaladosValidos(dt, columnaPrimerEscaladoKg);

			dsTarifas.InformeRow informe = info.Informe.NewInformeRow();
			informe.IdInforme = 1;

			// Each description is taken from the first row only when the filter sets the matching
			// code; an empty table gives null.
			informe.GrupoCliente = filtro.Grupo;
			if (!string.IsNullOrEmpty(filtro.Grupo))
			{
				informe.GrupoClienteDescripcion = dt.AsEnumerable().Select(r => r.Field<string>("GrupoClienteDescripcion")).FirstOrDefault();
			}
			informe.Cliente = filtro.Cliente;
			if (!string.IsNullOrEmpty(filtro.Cliente))
			{
				informe.ClienteDescripcion = dt.AsEnumerable().Select(r => r.Field<string>("ClienteDescripcion")).FirstOrDefault();
			}
			informe.ClienteFinal = filtro.ClienteFinal;
			if (!string.IsNullOrEmpty(filtro.ClienteFinal))
			{
				informe.ClienteFinalDescripcion = dt.AsEnumerable().Select(r => r.Field<string>("ClienteFinalDescripcion")).FirstOrDefault();
			}
			informe.ListaPrecio = filtro.ListaPrecios;
			informe.Articulo = filtro.Articulo;
			if (!string.IsNullOrEmpty(filtro.Articulo))
			{
				informe.ArticuloDescripcion = dt.AsEnumerable().Select(r => r.Field<string>("ArticuloDescripcion")).FirstOrDefault();
			}
			// Without a filter date the header's Fecha is left unset.
			if (filtro.Fecha.HasValue)
			{
				informe.Fecha = filtro.Fecha.Value;
			}
			informe.VerHistorico = filtro.VerHistorico;
			informe.VerReferenciaInterna = filtro.VerReferenciaInterna;
			informe.VerCoste = filtro.VerCoste;
			informe.VerCabeceraInforme = verCabecera;
			informe.AgruparClienteFinal = agruparClienteFinal;

			for (int i = 0; i < Math.Min(Max_EscaladosKg, ixEscaladosValidos.Count); i++)
			{
				decimal pesoKg;
				if (decimal.TryParse(dt.Columns[ixEscaladosValidos[i]].ColumnName, out pesoKg))
				{
					informe["EscaladoKg" + (i + 1)] = string.Format("{0:#,##0.##}", pesoKg);
				}
				else
				{
					informe["EscaladoKg" + (i + 1)] = dt.Columns[ixEscaladosValidos[i]].ColumnName;
				}
			}
			info.Informe.AddInformeRow(informe);

			foreach (DataRow row in dt.Rows)
			{
				dsTarifas.TarifaRow tarifa = info.Tarifa.NewTarifaRow();

				tarifa.GrupoCliente = row.Field<string>("GrupoCliente");
				tarifa.GrupoClienteDescripcion = row.Field<string>("GrupoClienteDescripcion");
				tarifa.Cliente = row.Field<string>("Cliente");
				tarifa.ClienteDescripcion = row.Field<string>("ClienteDescripcion");
				tarifa.ClienteFinal = row.Field<string>("ClienteFinal");
				tarifa.ClienteFinalDescripcion = row.Field<string>("ClienteFinalDescripcion");
				tarifa.Articulo = articuloAPI.CodigoArticuloAlbaran(row.Field<string>("IdArticulo"));
				tarifa.ArticuloInterno = row.Field<string>("ArticuloInterno");
				tarifa.ArticuloDescripcion = row.Field<string>("ArticuloDescripcion");
				tarifa.Moneda = row.Field<string>("Moneda");
				tarifa.TipoTarifa = row.Field<string>("TipoTarifa");
				// Coste is assigned only when present, leaving the typed column unset otherwise.
				decimal? coste = row.Field<decimal?>("Coste");
				if (coste.HasValue)
				{
					tarifa.Coste = coste.Value;
				}
				tarifa.FechaInicio = row.Field<DateTime>("FechaInicio");
				tarifa.FechaFin = row.Field<DateTime>("FechaFin");

				for (int i = 0; i < Math.Min(Max_EscaladosKg, ixEscaladosValidos.Count); i++)
				{
					tarifa["Precio" + (i + 1)] = row.Field<decimal?>(ixEscaladosValidos[i]) ?? (object)DBNull.Value;
				}

				// Field<bool> throws on DBNull, so NoAplica must be non-null in every row.
				tarifa.NoAplica = row.Field<bool>("NoAplica");
				info.Tarifa.AddTarifaRow(tarifa);
			}

			return info;
		}

		/// <summary>
		/// Scans every column from columnaPrimerEscaladoKg to the end and keeps each index where
		/// any row holds a non-null decimal. Those columns must therefore be decimal. If the start
		/// index is at or past the column count, the list is empty and no tiers are printed. Each
		/// column costs one pass over the rows.
		/// </summary>
		private List<int> ObtenerListaIndicesEscaladosValidos(DataTable dt, int columnaPrimerEscaladoKg)
		{
			List<int> ixEscaladosValidos = new List<int>();

			for (int columna = columnaPrimerEscaladoKg; columna < dt.Columns.Count; columna++)
			{
				if (dt.AsEnumerable().Any(p => p.Field<decimal?>(columna) != null))
				{
					ixEscaladosValidos.Add(columna);
				}
			}
			return ixEscaladosValidos;
		}

		/// <summary>
		/// Método para rellenar los datos de la oferta para el informe
		/// </summary>
		private dsOferta FillOfertaDataset(Oferta oferta, List<string> articulosImprimir, Cliente cliente, Cliente clienteGrupo, FormaPago formaPago, CondicionEntrega condicionesEntrega, string descripcionPrecioUnico)
		{
			dsOferta info = new dsOferta();

			// With articulosImprimir null or empty every line is printed; otherwise only lines
			// whose IdArticulo is in the list.
			ICollection<OfertaLinea> lineasImprimir = oferta.OfertaLineas;
			if (articulosImprimir != null && articulosImprimir.Count > 0)
			{
				lineasImprimir = lineasImprimir.Where(l => articulosImprimir.Contains(l.IdArticulo)).ToList();
			}

			// Tiers come from the filtered lines, so the tier columns match the lines actually
			// printed.
			List<short> listaEscaladosKg = oferta.ObtenerListaEscaladosKg(lineasImprimir.ToList());

			// The client's representative is used unless the offer names another one that the
			// lookup finds.
			string representanteNombre = cliente.Representante;
			if (oferta.IdRepresentante != cliente.IdRepresentante)
			{
				RepresentanteAPI representanteAPI = new RepresentanteAPI();
				Representante representante = representanteAPI.ObtenerRepresentante(oferta.IdRepresentante);
				if (representante != null)
				{
					representanteNombre = representante.Nombre;
				}
			}

			dsOferta.OfertaRow ofertaR = info.Oferta.NewOfertaRow();
			ofertaR.IdOferta = oferta.IdOferta;
			// -1 replaces the month count when the offer gives explicit validity dates.
			ofertaR.MesesValidez = oferta.IndicarFechasVigencia ? -1 : oferta.MesesValidez;
			ofertaR.ClienteNombre = cliente.Nombre;
			ofertaR.ClienteContacto = oferta.Contacto;
			ofertaR.ClienteTelefono = oferta.ContactoTelefono;
			ofertaR.ClienteFax = oferta.ContactoFax;
			ofertaR.ClienteEmail = oferta.ContactoEmail;
			ofertaR.Observaciones = oferta.Observaciones ?? string.Empty;
			ofertaR.Autor = oferta.Autor;
			// Left empty when there is no modifier or the modifier is the author.
			ofertaR.AutorModificado = !(string.IsNullOrEmpty(oferta.AutorModificacion) || oferta.AutorModificacion == oferta.Autor) ? oferta.AutorModificacion : string.Empty;
			ofertaR.Representante = representanteNombre;
			ofertaR.OcultarRepresentante = oferta.OcultarRepresentanteDocumentoOferta;
			ofertaR.Asistente = cliente.Asistente;
			ofertaR.FormaPago = formaPago != null ? formaPago.Descripcion : string.Empty;
			ofertaR.CondicionEntrega = condicionesEntrega != null ? condicionesEntrega.DescripcionCompleta : string.Empty;
			ofertaR.DescripcionCondicionesEntrega = oferta.DescripcionCondicionesEntrega;
			ofertaR.EsSPOT = oferta.EsOfertaSPOT;
			ofertaR.FechaInicioVigencia = oferta.FechaInicioVigencia;
			// Falls back to the estimated end date when no end date is set.
			ofertaR.FechaFinVigencia = oferta.FechaFinVigencia ?? oferta.FechaFinVigenciaEstimada;
			ofertaR.NumeroVersion = oferta.NumeroVersion;
			ofertaR.Moneda = oferta.IdMoneda;
			if (oferta.EsOfertaGrupoCliente && clienteGrupo != null)
			{
				ClienteSharedAPI clienteAPI = new ClienteSharedAPI();

				IEnumerable<Cliente> clientesGrupo = clienteAPI.SeleccionarClientesGrupo(clienteGrupo.IdCliente);
				ofertaR.EsOfertaClienteGrupo = true;
				ofertaR.HayClientesGrupoExcluidos = oferta.ClientesExcluidos.Count > 0;
				// Lists the group's clients minus the offer's own client and the excluded ones,
				// sorted by name and joined by newlines. For example, a group A, B, C with client
				// B and C excluded gives "A".
				ofertaR.ListaClientesGrupo = string.Join("\n",
															clientesGrupo.Where(c => c.IdCliente != cliente.IdCliente && !oferta.ClientesExcluidos.Select(e => e.IdCliente).Contains(c.IdCliente))
																			.Select(c => c.Nombre)
																			.OrderBy(c => c)
																			.ToArray());
			}

			for (int i = 0; i < listaEscaladosKg.Count; i++)
			{
				// The single price tier shows the localized PrecioUnico text; any other tier shows
				// its kilos formatted "#,###", such as 2500 giving "2,500".
				ofertaR["EscaladoKg" + (i + 1)] = listaEscaladosKg.ElementAt(i) == ListaEscaladosKg.EscaladoPrecioUnico ? descripcionPrecioUnico : string.Format("{0:#,###}", listaEscaladosKg.ElementAt(i));
			}

			info.Oferta.AddOfertaRow(ofertaR);

			foreach (OfertaLinea linea in lineasImprimir)
			{
				dsOferta.OfertaLineaRow ofertaLineaR = info.OfertaLinea.NewOfertaLineaRow();

				ArticuloSharedAPI articuloAPI = new ArticuloSharedAPI();
				ofertaLineaR.Referencia = articuloAPI.CodigoArticuloAlbaran(linea.IdArticulo);

				string artDescripcion = linea.Descripcion;
				string artCodigoInterno = linea.IdArticulo;
				string artGrupoTec = linea.GrupoTecnologico;
				string artClasificacion = string.Empty;
				string artGrupoProducto = linea.GrupoProducto;

				// Values from the line are defaults; when the article is found, its master data
				// replaces them. In that case the description becomes its Color, and a KIT uses
				// its internal article code.
				Articulo infoArticulo = articuloAPI.ObtenerArticulo(linea.IdArticulo);
				if (infoArticulo != null)
				{
					if (infoArticulo.KIT)
					{
						artCodigoInterno = articuloAPI.CodigoArticuloInterno(infoArticulo.IdArticulo);
					}
					artDescripcion = infoArticulo.Color;
					artGrupoTec = infoArticulo.GrupoTecnologico;
					artGrupoProducto = infoArticulo.GrupoProducto;
					artClasificacion = infoArticulo.Clasificacion;
				}
				ofertaLineaR.Descripcion = articuloAPI.NombreComercial(artCodigoInterno, artGrupoTec, artClasificacion, artGrupoProducto, artDescripcion);

				ofertaLineaR.DescripcionAdicional = linea.DescripcionAdicional;

				for (int i = 0; i < listaEscaladosKg.Count; i++)
				{
					// A price cell is set only when the line has a price for that tier, so missing
					// tiers stay empty in the report.
					decimal? precio = linea.PrecioKg(listaEscaladosKg.ElementAt(i));
					if (precio != null)
					{
						ofertaLineaR["Precio" + (i + 1)] = precio;
					}
				}

				ofertaLineaR.IdOfertaLinea = linea.IdOfertaLinea;
				ofertaLineaR.IdOferta = oferta.IdOferta;

				info.OfertaLinea.AddOfertaLineaRow(ofertaLineaR);
			}

			return info;
		}
		#endregion
	}
}
