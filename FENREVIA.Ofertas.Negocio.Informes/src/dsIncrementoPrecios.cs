/*
 * Builds in code a DataSet of two typed tables for the price-increase report. Both tables come
 * from property initializers, which run before the constructor body, so the constructor only names
 * the set and registers them. Each table constructor appends its columns in a fixed order, taking
 * the numbered ones from a 1-based loop, and overrides the row-factory hooks so NewRow yields the
 * typed row. Rows are made with NewXRow, filled, then added with AddXRow.
 */
using System;
using System.Data;

namespace FENREVIA.Ofertas.Negocio.Informes
{
    /// <summary>
    /// Typed dataset behind crDocIncrementoPrecios: one Informe row (the kg-scale headers
    /// EscaladoKg1..N) and one Tarifa row per price line (prices Precio1..N). InformeManager sets
    /// the numbered columns by name.
    /// </summary>
    public class dsIncrementoPrecios : DataSet
    {
        /// <summary>
        /// N, as InformeManager's Max_EscaladosKg: the report has room for 11 kg scales.
        /// </summary>
        public const int NumeroEscaladosKg = 11;

        public dsIncrementoPrecios()
        {
            DataSetName = "dsIncrementoPrecios";
            // The order fixes positions: Informe is Tables[0] and Tarifa Tables[1]; adding a
            // second table with either name would throw DuplicateNameException.
            Tables.Add(Informe);
            Tables.Add(Tarifa);
        }

        public InformeDataTable Informe { get; } = new InformeDataTable();

        public TarifaDataTable Tarifa { get; } = new TarifaDataTable();

        public class InformeDataTable : TypedTableBase<InformeRow>
        {
            public InformeDataTable()
            {
                TableName = "Informe";
                Columns.Add("IdInforme", typeof(int));
                // i runs from 1 to 11, placing EscaladoKg1 at ordinal 1, right after IdInforme, up
                // to EscaladoKg11 at ordinal 11; there is no EscaladoKg0, and indexing a row with
                // "EscaladoKg12" throws ArgumentException.
                for (int i = 1; i <= NumeroEscaladosKg; i++)
                    Columns.Add("EscaladoKg" + i, typeof(string));
            }

            public InformeRow NewInformeRow() => (InformeRow)NewRow();

            public void AddInformeRow(InformeRow row) => Rows.Add(row);

            /// <summary>
            /// This override and NewRowFromBuilder make NewRow build an InformeRow; without them
            /// the cast in NewInformeRow fails with InvalidCastException.
            /// </summary>
            protected override Type GetRowType() => typeof(InformeRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new InformeRow(builder);
        }

        public class InformeRow : DataRow
        {
            internal InformeRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// A new row holds DBNull here, so reading IdInforme before setting it throws
            /// InvalidCastException from Field&lt;int&gt;.
            /// </summary>
            public int IdInforme { get => this.Field<int>("IdInforme"); set => this["IdInforme"] = value; }
        }

        public class TarifaDataTable : TypedTableBase<TarifaRow>
        {
            public TarifaDataTable()
            {
                TableName = "Tarifa";
                Columns.Add("GrupoCliente", typeof(string));
                Columns.Add("GrupoClienteDescripcion", typeof(string));
                Columns.Add("Cliente", typeof(string));
                Columns.Add("ClienteDescripcion", typeof(string));
                Columns.Add("ClienteFinal", typeof(string));
                Columns.Add("ClienteFinalDescripcion", typeof(string));
                Columns.Add("Articulo", typeof(string));
                Columns.Add("ArticuloDescripcion", typeof(string));
                Columns.Add("Moneda", typeof(string));
                Columns.Add("FechaInicio", typeof(DateTime));
                Columns.Add("FechaFin", typeof(DateTime));
                // Precio1 to Precio11 follow the eleven fixed columns at ordinals 11 to 21, making
                // 22 columns; the prices have no typed property.
                for (int i = 1; i <= NumeroEscaladosKg; i++)
                    Columns.Add("Precio" + i, typeof(decimal));
            }

            /// <summary>
            /// The row is detached and not yet counted in Rows; AddTarifaRow must follow once it is
            /// filled.
            /// </summary>
            public TarifaRow NewTarifaRow() => (TarifaRow)NewRow();

            public void AddTarifaRow(TarifaRow row) => Rows.Add(row);

            protected override Type GetRowType() => typeof(TarifaRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new TarifaRow(builder);
        }

        public class TarifaRow : DataRow
        {
            internal TarifaRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string GrupoCliente { get => this.Field<string>("GrupoCliente"); set => this["GrupoCliente"] = value; }
            public string GrupoClienteDescripcion { get => this.Field<string>("GrupoClienteDescripcion"); set => this["GrupoClienteDescripcion"] = value; }
            public string Cliente { get => this.Field<string>("Cliente"); set => this["Cliente"] = value; }
            public string ClienteDescripcion { get => this.Field<string>("ClienteDescripcion"); set => this["ClienteDescripcion"] = value; }
            public string ClienteFinal { get => this.Field<string>("ClienteFinal"); set => this["ClienteFinal"] = value; }
            public string ClienteFinalDescripcion { get => this.Field<string>("ClienteFinalDescripcion"); set => this["ClienteFinalDescripcion"] = value; }
            public string Articulo { get => this.Field<string>("Articulo"); set => this["Articulo"] = value; }
            public string ArticuloDescripcion { get => this.Field<string>("ArticuloDescripcion"); set => this["ArticuloDescripcion"] = value; }
            public string Moneda { get => this.Field<string>("Moneda"); set => this["Moneda"] = value; }
            /// <summary>
            /// The string properties read DBNull as null, but the two date getters throw
            /// InvalidCastException until their column is set.
            /// </summary>
            public DateTime FechaInicio { get => this.Field<DateTime>("FechaInicio"); set => this["FechaInicio"] = value; }
            public DateTime FechaFin { get => this.Field<DateTime>("FechaFin"); set => this["FechaFin"] = value; }
        }
    }
}
