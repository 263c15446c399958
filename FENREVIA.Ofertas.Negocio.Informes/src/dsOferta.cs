/*
 * Builds in code the two-table DataSet for the offer report. The tables come from property
 * initializers, so they exist before the constructor body registers them; each appends its fixed
 * columns and its loop-generated numbered ones in a set order. Overridden row hooks make NewRow
 * return the typed row, which stays detached until its Add method is called. No relation, primary
 * key or unique constraint is declared, so the dataset itself neither links nor restricts rows.
 */
using System;
using System.Data;

namespace FENREVIA.Ofertas.Negocio.Informes
{
    /// <summary>
    /// Typed dataset behind crDocOferta: one Oferta row (the offer header and the kg-scale headers
    /// EscaladoKg1..N) and one OfertaLinea row per printed line (prices Precio1..N). InformeManager
    /// sets the numbered columns by name.
    /// </summary>
    public class dsOferta : DataSet
    {
        /// <summary>
        /// N: every scale an offer can hold, the 13 powder scales (5 kg to 20000 kg) and the single
        /// price (ListaEscaladosKg), since InformeManager puts no cap on them.
        /// </summary>
        public const int NumeroEscaladosKg = 14;

        public dsOferta()
        {
            DataSetName = "dsOferta";
            Tables.Add(Oferta);
            // Oferta becomes Tables[0] and OfertaLinea Tables[1]; both have an IdOferta column,
            // but matching values across them is left to whoever fills the rows.
            Tables.Add(OfertaLinea);
        }

        /// <summary>
        /// The property is get-only, so it keeps returning the table object the constructor
        /// registered.
        /// </summary>
        public OfertaDataTable Oferta { get; } = new OfertaDataTable();

        public OfertaLineaDataTable OfertaLinea { get; } = new OfertaLineaDataTable();

        public class OfertaDataTable : TypedTableBase<OfertaRow>
        {
            public OfertaDataTable()
            {
                TableName = "Oferta";
                Columns.Add("IdOferta", typeof(int));
                Columns.Add("MesesValidez", typeof(int));
                Columns.Add("ClienteNombre", typeof(string));
                Columns.Add("ClienteContacto", typeof(string));
                Columns.Add("ClienteTelefono", typeof(string));
                Columns.Add("ClienteFax", typeof(string));
                Columns.Add("ClienteEmail", typeof(string));
                Columns.Add("Observaciones", typeof(string));
                Columns.Add("Autor", typeof(string));
                Columns.Add("AutorModificado", typeof(string));
                Columns.Add("Representante", typeof(string));
                // OcultarRepresentante, EsSPOT and the two group flags are bool columns that start
                // as DBNull, not false, in a new row.
                Columns.Add("OcultarRepresentante", typeof(bool));
                Columns.Add("Asistente", typeof(string));
                Columns.Add("FormaPago", typeof(string));
                Columns.Add("CondicionEntrega", typeof(string));
                Columns.Add("DescripcionCondicionesEntrega", typeof(string));
                Columns.Add("EsSPOT", typeof(bool));
                Columns.Add("FechaInicioVigencia", typeof(DateTime));
                Columns.Add("FechaFinVigencia", typeof(DateTime));
                Columns.Add("NumeroVersion", typeof(int));
                Columns.Add("Moneda", typeof(string));
                Columns.Add("EsOfertaClienteGrupo", typeof(bool));
                Columns.Add("HayClientesGrupoExcluidos", typeof(bool));
                Columns.Add("ListaClientesGrupo", typeof(string));
                // The 24 fixed columns take ordinals 0 to 23, so EscaladoKg1 is ordinal 24 and
                // EscaladoKg14 ordinal 37, for 38 columns; the name EscaladoKg15 would throw
                // ArgumentException on a row indexer.
                for (int i = 1; i <= NumeroEscaladosKg; i++)
                    Columns.Add("EscaladoKg" + i, typeof(string));
            }

            public OfertaRow NewOfertaRow() => (OfertaRow)NewRow();

            public void AddOfertaRow(OfertaRow row) => Rows.Add(row);

            /// <summary>
            /// Together with NewRowFromBuilder, this makes NewRow build an OfertaRow; without both,
            /// the cast in NewOfertaRow throws InvalidCastException.
            /// </summary>
            protected override Type GetRowType() => typeof(OfertaRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new OfertaRow(builder);
        }

        public class OfertaRow : DataRow
        {
            /// <summary>
            /// The constructor is internal, so code in other assemblies cannot construct an
            /// OfertaRow directly and gets it from the table.
            /// </summary>
            internal OfertaRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Getters go through Field&lt;T&gt;. The string ones return null for an unset column,
            /// while IdOferta, MesesValidez, NumeroVersion, the dates and the bool flags throw
            /// InvalidCastException until set.
            /// </summary>
            public int IdOferta { get => this.Field<int>("IdOferta"); set => this["IdOferta"] = value; }
            public int MesesValidez { get => this.Field<int>("MesesValidez"); set => this["MesesValidez"] = value; }
            public string ClienteNombre { get => this.Field<string>("ClienteNombre"); set => this["ClienteNombre"] = value; }
            public string ClienteContacto { get => this.Field<string>("ClienteContacto"); set => this["ClienteContacto"] = value; }
            public string ClienteTelefono { get => this.Field<string>("ClienteTelefono"); set => this["ClienteTelefono"] = value; }
            public string ClienteFax { get => this.Field<string>("ClienteFax"); set => this["ClienteFax"] = value; }
            public string ClienteEmail { get => this.Field<string>("ClienteEmail"); set => this["ClienteEmail"] = value; }
            public string Observaciones { get => this.Field<string>("Observaciones"); set => this["Observaciones"] = value; }
            public string Autor { get => this.Field<string>("Autor"); set => this["Autor"] = value; }
            public string AutorModificado { get => this.Field<string>("AutorModificado"); set => this["AutorModificado"] = value; }
            public string Representante { get => this.Field<string>("Representante"); set => this["Representante"] = value; }
            public bool OcultarRepresentante { get => this.Field<bool>("OcultarRepresentante"); set => this["OcultarRepresentante"] = value; }
            public string Asistente { get => this.Field<string>("Asistente"); set => this["Asistente"] = value; }
            public string FormaPago { get => this.Field<string>("FormaPago"); set => this["FormaPago"] = value; }
            public string CondicionEntrega { get => this.Field<string>("CondicionEntrega"); set => this["CondicionEntrega"] = value; }
            public string DescripcionCondicionesEntrega { get => this.Field<string>("DescripcionCondicionesEntrega"); set => this["DescripcionCondicionesEntrega"] = value; }
            public bool EsSPOT { get => this.Field<bool>("EsSPOT"); set => this["EsSPOT"] = value; }
            public DateTime FechaInicioVigencia { get => this.Field<DateTime>("FechaInicioVigencia"); set => this["FechaInicioVigencia"] = value; }
            public DateTime FechaFinVigencia { get => this.Field<DateTime>("FechaFinVigencia"); set => this["FechaFinVigencia"] = value; }
            public int NumeroVersion { get => this.Field<int>("NumeroVersion"); set => this["NumeroVersion"] = value; }
            public string Moneda { get => this.Field<string>("Moneda"); set => this["Moneda"] = value; }
            public bool EsOfertaClienteGrupo { get => this.Field<bool>("EsOfertaClienteGrupo"); set => this["EsOfertaClienteGrupo"] = value; }
            public bool HayClientesGrupoExcluidos { get => this.Field<bool>("HayClientesGrupoExcluidos"); set => this["HayClientesGrupoExcluidos"] = value; }
            /// <summary>
            /// The header texts EscaladoKg1 to EscaladoKg14 have no property here and are reached
            /// through the row indexer by their generated names.
            /// </summary>
            public string ListaClientesGrupo { get => this.Field<string>("ListaClientesGrupo"); set => this["ListaClientesGrupo"] = value; }
        }

        public class OfertaLineaDataTable : TypedTableBase<OfertaLineaRow>
        {
            public OfertaLineaDataTable()
            {
                TableName = "OfertaLinea";
                Columns.Add("Referencia", typeof(string));
                Columns.Add("Descripcion", typeof(string));
                Columns.Add("DescripcionAdicional", typeof(string));
                // Prices sit between the texts and the ids: Referencia, Descripcion and
                // DescripcionAdicional are ordinals 0 to 2, and Precio1 to Precio14 are ordinals 3
                // to 16.
                for (int i = 1; i <= NumeroEscaladosKg; i++)
                    Columns.Add("Precio" + i, typeof(decimal));
                // These are added after the loop, so their ordinals (17 and 18 with 14 scales)
                // move whenever NumeroEscaladosKg changes.
                Columns.Add("IdOfertaLinea", typeof(int));
                Columns.Add("IdOferta", typeof(int));
            }

            /// <summary>
            /// Returns a detached row, which is not in Rows until passed to AddOfertaLineaRow.
            /// </summary>
            public OfertaLineaRow NewOfertaLineaRow() => (OfertaLineaRow)NewRow();

            /// <summary>
            /// Rows.Add throws ArgumentException for a row already in this or another table, so
            /// each row is added once.
            /// </summary>
            public void AddOfertaLineaRow(OfertaLineaRow row) => Rows.Add(row);

            protected override Type GetRowType() => typeof(OfertaLineaRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new OfertaLineaRow(builder);
        }

        public class OfertaLineaRow : DataRow
        {
            internal OfertaLineaRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Only the three texts and two ids have typed properties; Precio1 to Precio14 are set
            /// and read by column name as decimals.
            /// </summary>
            public string Referencia { get => this.Field<string>("Referencia"); set => this["Referencia"] = value; }
            public string Descripcion { get => this.Field<string>("Descripcion"); set => this["Descripcion"] = value; }
            public string DescripcionAdicional { get => this.Field<string>("DescripcionAdicional"); set => this["DescripcionAdicional"] = value; }
            /// <summary>
            /// Reading IdOfertaLinea or IdOferta before setting it throws InvalidCastException,
            /// because Field&lt;int&gt; cannot return the DBNull a new row holds.
            /// </summary>
            public int IdOfertaLinea { get => this.Field<int>("IdOfertaLinea"); set => this["IdOfertaLinea"] = value; }
            public int IdOferta { get => this.Field<int>("IdOferta"); set => this["IdOferta"] = value; }
        }
    }
}
