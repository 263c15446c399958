/*
 * Typed dataset with one ControlCalidad table, where each row pairs article, customer and batch
 * texts with one named parameter, its decimal value, specification, unit and method. The
 * constructor wires the table into both the property and Tables. Rows are made with
 * NewControlCalidadRow, so the builder override yields typed rows, and then added with
 * AddControlCalidadRow. String accessors map null to DBNull and back; the decimal accessor casts
 * directly.
 */
using System;
using System.Data;

namespace FENREVIA.DT.Informes.Datasources
{
    /// <summary>
    /// Quality certificate: one ControlCalidad row per measured parameter of a batch.
    /// </summary>
    public class dsCertificadoCalidad : DataSet
    {
        public dsCertificadoCalidad()
        {
            DataSetName = "dsCertificadoCalidad";
            // The table is created once here; the property setter is private, so callers cannot
            // replace it afterwards.
            Tables.Add(ControlCalidad = new ControlCalidadDataTable());
        }

        public ControlCalidadDataTable ControlCalidad { get; private set; }

        public class ControlCalidadDataTable : TypedTableBase<ControlCalidadRow>
        {
            public ControlCalidadDataTable()
            {
                TableName = "ControlCalidad";
                Columns.Add("Codigo", typeof(string));
                Columns.Add("Descripcion", typeof(string));
                Columns.Add("DescripcionArticuloCliente", typeof(string));
                Columns.Add("Cliente", typeof(string));
                Columns.Add("NumeroBatch", typeof(string));
                Columns.Add("ParametroNombre", typeof(string));
                // ParametroValor is the only numeric column; the others are text, so specification
                // limits and units are kept as free text.
                Columns.Add("ParametroValor", typeof(decimal));
                Columns.Add("Especificacion", typeof(string));
                Columns.Add("Unidad", typeof(string));
                Columns.Add("Metodo", typeof(string));
            }

            public int Count { get { return Rows.Count; } }

            /// <summary>
            /// The cast holds because every row in this table is created through NewRowFromBuilder
            /// below.
            /// </summary>
            public ControlCalidadRow this[int index] { get { return (ControlCalidadRow)Rows[index]; } }

            /// <summary>
            /// The new row is detached, so it is not counted or indexed until AddControlCalidadRow
            /// attaches it.
            /// </summary>
            public ControlCalidadRow NewControlCalidadRow() { return (ControlCalidadRow)NewRow(); }

            public void AddControlCalidadRow(ControlCalidadRow row) { Rows.Add(row); }

            /// <summary>
            /// Clone and Copy go through CreateInstance, which keeps the typed class on copies.
            /// </summary>
            protected override DataTable CreateInstance() { return new ControlCalidadDataTable(); }

            protected override Type GetRowType() { return typeof(ControlCalidadRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ControlCalidadRow(builder); }
        }

        public class ControlCalidadRow : DataRow
        {
            internal ControlCalidadRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Codigo
            {
                get { return this["Codigo"] as string; }
                set { this["Codigo"] = (object)value ?? DBNull.Value; }
            }

            public string Descripcion
            {
                get { return this["Descripcion"] as string; }
                set { this["Descripcion"] = (object)value ?? DBNull.Value; }
            }

            public string DescripcionArticuloCliente
            {
                get { return this["DescripcionArticuloCliente"] as string; }
                set { this["DescripcionArticuloCliente"] = (object)value ?? DBNull.Value; }
            }

            public string Cliente
            {
                get { return this["Cliente"] as string; }
                set { this["Cliente"] = (object)value ?? DBNull.Value; }
            }

            public string NumeroBatch
            {
                get { return this["NumeroBatch"] as string; }
                set { this["NumeroBatch"] = (object)value ?? DBNull.Value; }
            }

            public string ParametroNombre
            {
                get { return this["ParametroNombre"] as string; }
                set { this["ParametroNombre"] = (object)value ?? DBNull.Value; }
            }

            public decimal ParametroValor
            {
                // An unset value is DBNull, and unboxing it to decimal throws
                // InvalidCastException, so ParametroValor must be assigned before it is read.
                get { return (decimal)this["ParametroValor"]; }
                set { this["ParametroValor"] = value; }
            }

            public string Especificacion
            {
                get { return this["Especificacion"] as string; }
                set { this["Especificacion"] = (object)value ?? DBNull.Value; }
            }

            public string Unidad
            {
                get { return this["Unidad"] as string; }
                set { this["Unidad"] = (object)value ?? DBNull.Value; }
            }

            public string Metodo
            {
                get { return this["Metodo"] as string; }
                set { this["Metodo"] = (object)value ?? DBNull.Value; }
            }
        }
    }
}
