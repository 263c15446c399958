// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine.ReportDocument): holds a
// report's data source, its parameter values and its subreports, and exports them as a plain PDF
// that lists the report's name, each parameter with its value and each data-source row. A report
// has the parameters and subreports its class declares (DeclareParameters, DeclareSubreport);
// setting any other parameter throws, as the callers expect.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        private readonly string _nombre;
        private List<DataTable> _tablas = new List<DataTable>();

        public ReportDocument()
        {
        }

        private ReportDocument(string nombre)
        {
            _nombre = nombre;
        }

        /// <summary>
        /// A subreport's declared name; for a main report, its class name.
        /// </summary>
        public virtual string Name => _nombre ?? GetType().Name;

        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();

        public DataDefinition DataDefinition { get; } = new DataDefinition();

        public Subreports Subreports { get; } = new Subreports();

        /// <summary>
        /// For report classes: declares the parameters the report takes, in order.
        /// </summary>
        protected void DeclareParameters(params string[] names)
        {
            foreach (string name in names)
                DataDefinition.ParameterFields.Add(name);
        }

        /// <summary>
        /// For report classes: declares a subreport and the parameters it takes.
        /// </summary>
        protected ReportDocument DeclareSubreport(string name, params string[] parameterNames)
        {
            ReportDocument subinforme = new ReportDocument(name);
            subinforme.DeclareParameters(parameterNames);
            Subreports.Add(subinforme);
            return subinforme;
        }

        /// <summary>
        /// Every table of the data set becomes the report's data.
        /// </summary>
        public void SetDataSource(DataSet dataSet)
        {
            _tablas = dataSet.Tables.Cast<DataTable>().ToList();
        }

        public void SetDataSource(DataTable dataTable)
        {
            _tablas = new List<DataTable> { dataTable };
        }

        /// <summary>
        /// Forgets the parameter values set so far (so callers set them after refreshing).
        /// </summary>
        public void Refresh()
        {
            foreach (ParameterFieldDefinition p in DataDefinition.ParameterFields)
            {
                p.Value = null;
                p.HasValue = false;
            }
        }

        /// <summary>
        /// Throws ArgumentException when the report declares no parameter by that name.
        /// </summary>
        public void SetParameterValue(string name, object val)
        {
            ParameterFieldDefinition p = DataDefinition.ParameterFields[name];
            p.Value = val;
            p.HasValue = true;
        }

        /// <summary>
        /// Sets a subreport's parameter; throws ArgumentException for an unknown subreport or
        /// parameter.
        /// </summary>
        public void SetParameterValue(string name, object val, string subreport)
        {
            Subreports[subreport].SetParameterValue(name, val);
        }

        public Stream ExportToStream(ExportFormatType formatType)
        {
            return new MemoryStream(Exportar(formatType), false);
        }

        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            File.WriteAllBytes(fileName, Exportar(formatType));
        }

        private byte[] Exportar(ExportFormatType formatType)
        {
            if (formatType != ExportFormatType.PortableDocFormat)
                throw new NotSupportedException("The Crystal Reports stand-in exports PDF only.");
            List<string> lineas = new List<string>();
            Listar(lineas, "Report: ");
            return PdfTexto.Escribir(lineas);
        }

        private void Listar(List<string> lineas, string titulo)
        {
            lineas.Add(titulo + Name);
            lineas.Add("Parameters:");
            foreach (ParameterFieldDefinition p in DataDefinition.ParameterFields)
                lineas.Add("  " + p.Name + " = " + (p.HasValue ? Texto(p.Value) : "(not set)"));
            foreach (DataTable tabla in _tablas)
            {
                lineas.Add("Table: " + tabla.TableName);
                int numero = 0;
                foreach (DataRow fila in tabla.Rows)
                {
                    numero++;
                    if (fila.RowState == DataRowState.Deleted)
                        continue;
                    lineas.Add("  Row " + numero + ": " + string.Join("; ",
                        tabla.Columns.Cast<DataColumn>().Select(c => c.ColumnName + "=" + Texto(fila[c]))));
                }
            }
            foreach (ReportDocument subinforme in Subreports)
            {
                lineas.Add(string.Empty);
                subinforme.Listar(lineas, "Subreport: ");
            }
        }

        private static string Texto(object valor)
        {
            if (valor == null || valor is DBNull)
                return string.Empty;
            if (valor is DateTime)
                return ((DateTime)valor).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Convert.ToString(valor, CultureInfo.InvariantCulture);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _tablas = new List<DataTable>();
                foreach (ReportDocument subinforme in Subreports)
                    subinforme.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
