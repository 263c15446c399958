/*
 * Typed dataset with two independent tables: Especificaciones, which declares only
 * DescripcionArticulo, and Articulo, holding a code and description. No relation or key links the
 * tables, so any pairing of rows is done by the consumer. Each table creates typed rows through
 * its builder override and attaches them with its Add method. Accessors store null as DBNull and
 * read DBNull back as null.
 */
using System;
using System.Data;

namespace FENREVIA.DT.Informes.Datasources
{
    /// <summary>
    /// Specifications: the rows of SP_EspecificacionesReport (a data adapter adds every column the
    /// procedure returns besides DescripcionArticulo) and the article.
    /// </summary>
    public class dsEspecificaciones : DataSet
    {
        public dsEspecificaciones()
        {
            DataSetName = "dsEspecificaciones";
            Tables.Add(Especificaciones = new EspecificacionesDataTable());
            // Tables are registered in this order, so Especificaciones is at index 0 and Articulo
            // at index 1 in Tables.
            Tables.Add(Articulo = new ArticuloDataTable());
        }

        public EspecificacionesDataTable Especificaciones { get; private set; }
        public ArticuloDataTable Articulo { get; private set; }

        public class EspecificacionesDataTable : TypedTableBase<EspecificacionesRow>
        {
            public EspecificacionesDataTable()
            {
                TableName = "Especificaciones";
                // Only this column is declared up front; any further columns added to the table
                // are reached through the DataRow string indexer, since EspecificacionesRow has no
                // typed property for them.
                Columns.Add("DescripcionArticulo", typeof(string));
            }

            public int Count { get { return Rows.Count; } }

            public EspecificacionesRow this[int index] { get { return (EspecificacionesRow)Rows[index]; } }

            public EspecificacionesRow NewEspecificacionesRow() { return (EspecificacionesRow)NewRow(); }

            public void AddEspecificacionesRow(EspecificacionesRow row) { Rows.Add(row); }

            protected override DataTable CreateInstance() { return new EspecificacionesDataTable(); }

            protected override Type GetRowType() { return typeof(EspecificacionesRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new EspecificacionesRow(builder); }
        }

        public class EspecificacionesRow : DataRow
        {
            internal EspecificacionesRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Reads and writes go by column name, so renaming the column in the constructor
            /// without updating this string throws ArgumentException at run time.
            /// </summary>
            public string DescripcionArticulo
            {
                get { return this["DescripcionArticulo"] as string; }
                set { this["DescripcionArticulo"] = (object)value ?? DBNull.Value; }
            }
        }

        public class ArticuloDataTable : TypedTableBase<ArticuloRow>
        {
            public ArticuloDataTable()
            {
                TableName = "Articulo";
                Columns.Add("Codigo", typeof(string));
                Columns.Add("Descripcion", typeof(string));
            }

            public int Count { get { return Rows.Count; } }

            public ArticuloRow this[int index] { get { return (ArticuloRow)Rows[index]; } }

            /// <summary>
            /// The returned row is detached until AddArticuloRow, so Count ignores it until then.
            /// </summary>
            public ArticuloRow NewArticuloRow() { return (ArticuloRow)NewRow(); }

            public void AddArticuloRow(ArticuloRow row) { Rows.Add(row); }

            protected override DataTable CreateInstance() { return new ArticuloDataTable(); }

            protected override Type GetRowType() { return typeof(ArticuloRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ArticuloRow(builder); }
        }

        public class ArticuloRow : DataRow
        {
            internal ArticuloRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Codigo
            {
                get { return this["Codigo"] as string; }
                // Assigning null stores DBNull, and reading an unset Codigo yields null rather
                // than throwing.
                set { this["Codigo"] = (object)value ?? DBNull.Value; }
            }

            public string Descripcion
            {
                get { return this["Descripcion"] as string; }
                set { this["Descripcion"] = (object)value ?? DBNull.Value; }
            }
        }
    }
}
