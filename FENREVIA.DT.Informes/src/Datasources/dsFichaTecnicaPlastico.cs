/*
 * Typed dataset for a plastic article with two tables. DatosTecnicosPlastico holds the article's
 * texts, compliance flags and a short light-fastness value. SolidezIntemperie holds per-material
 * rows, each with a description and two integer quantities. The tables share no relation or key,
 * so they are tied only by the values of CodigoArticulo and Codigo. Each table builds typed rows
 * through its NewRowFromBuilder override, and rows are attached with the table's Add method.
 * String accessors map null to DBNull and back; bool, short and int accessors cast the stored
 * value and throw when the column is unset.
 */
using System;
using System.Data;

namespace FENREVIA.DT.Informes.Datasources
{
    /// <summary>
    /// Technical data sheet of a plastic article, with its weather fastness per polymer.
    /// </summary>
    public class dsFichaTecnicaPlastico : DataSet
    {
        public dsFichaTecnicaPlastico()
        {
            DataSetName = "dsFichaTecnicaPlastico";
            Tables.Add(DatosTecnicosPlastico = new DatosTecnicosPlasticoDataTable());
            // Both tables are registered in Tables in this order and kept in private-setter
            // properties, so they cannot be swapped after construction.
            Tables.Add(SolidezIntemperie = new SolidezIntemperieDataTable());
        }

        public DatosTecnicosPlasticoDataTable DatosTecnicosPlastico { get; private set; }
        public SolidezIntemperieDataTable SolidezIntemperie { get; private set; }

        public class DatosTecnicosPlasticoDataTable : TypedTableBase<DatosTecnicosPlasticoRow>
        {
            public DatosTecnicosPlasticoDataTable()
            {
                TableName = "DatosTecnicosPlastico";
                Columns.Add("Carrier", typeof(string));
                Columns.Add("Codigo", typeof(string));
                Columns.Add("Color", typeof(string));
                Columns.Add("Descripcion", typeof(string));
                Columns.Add("Dosificacion", typeof(string));
                Columns.Add("EN71", typeof(bool));
                Columns.Add("Envases", typeof(bool));
                Columns.Add("EsBlanco", typeof(bool));
                // Like the other flags, EsMasterbach has no default value, so it reads as DBNull
                // until it is set.
                Columns.Add("EsMasterbach", typeof(bool));
                Columns.Add("GrupoTecnologico", typeof(string));
                Columns.Add("Material", typeof(string));
                Columns.Add("LibreMetalesPesados", typeof(bool));
                Columns.Add("RAL", typeof(string));
                // SolidezLuz is an Int16 column here, while the fibre dataset keeps a column of
                // the same name as text.
                Columns.Add("SolidezLuz", typeof(short));
                Columns.Add("Temperatura", typeof(string));
                // TieneSolidezIntemperie is a plain flag, and no code here ties it to whether
                // SolidezIntemperie has any rows.
                Columns.Add("TieneSolidezIntemperie", typeof(bool));
                Columns.Add("UsoAlimentario", typeof(bool));
                Columns.Add("Aditivo1", typeof(string));
                Columns.Add("Aditivo2", typeof(string));
                Columns.Add("Aditivo3", typeof(string));
                Columns.Add("Dialirides", typeof(bool));
            }

            public int Count { get { return Rows.Count; } }

            public DatosTecnicosPlasticoRow this[int index] { get { return (DatosTecnicosPlasticoRow)Rows[index]; } }

            public DatosTecnicosPlasticoRow NewDatosTecnicosPlasticoRow() { return (DatosTecnicosPlasticoRow)NewRow(); }

            /// <summary>
            /// Rows.Add throws ArgumentException if the row is already in this table or in another
            /// one.
            /// </summary>
            public void AddDatosTecnicosPlasticoRow(DatosTecnicosPlasticoRow row) { Rows.Add(row); }

            protected override DataTable CreateInstance() { return new DatosTecnicosPlasticoDataTable(); }

            protected override Type GetRowType() { return typeof(DatosTecnicosPlasticoRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DatosTecnicosPlasticoRow(builder); }
        }

        public class DatosTecnicosPlasticoRow : DataRow
        {
            internal DatosTecnicosPlasticoRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Carrier
            {
                get { return this["Carrier"] as string; }
                set { this["Carrier"] = (object)value ?? DBNull.Value; }
            }

            public string Codigo
            {
                get { return this["Codigo"] as string; }
                set { this["Codigo"] = (object)value ?? DBNull.Value; }
            }

            public string Color
            {
                get { return this["Color"] as string; }
                set { this["Color"] = (object)value ?? DBNull.Value; }
            }

            public string Descripcion
            {
                get { return this["Descripcion"] as string; }
                set { this["Descripcion"] = (object)value ?? DBNull.Value; }
            }

            public string Dosificacion
            {
                get { return this["Dosificacion"] as string; }
                set { this["Dosificacion"] = (object)value ?? DBNull.Value; }
            }

            public bool EN71
            {
                // Reading an unset flag throws InvalidCastException. For example, a row with only
                // EsMasterbach set fails on EN71 but not on EsMasterbach.
                get { return (bool)this["EN71"]; }
                set { this["EN71"] = value; }
            }

            public bool Envases
            {
                get { return (bool)this["Envases"]; }
                set { this["Envases"] = value; }
            }

            public bool EsBlanco
            {
                get { return (bool)this["EsBlanco"]; }
                set { this["EsBlanco"] = value; }
            }

            public bool EsMasterbach
            {
                get { return (bool)this["EsMasterbach"]; }
                set { this["EsMasterbach"] = value; }
            }

            public string GrupoTecnologico
            {
                get { return this["GrupoTecnologico"] as string; }
                set { this["GrupoTecnologico"] = (object)value ?? DBNull.Value; }
            }

            public string Material
            {
                get { return this["Material"] as string; }
                set { this["Material"] = (object)value ?? DBNull.Value; }
            }

            public bool LibreMetalesPesados
            {
                get { return (bool)this["LibreMetalesPesados"]; }
                set { this["LibreMetalesPesados"] = value; }
            }

            public string RAL
            {
                get { return this["RAL"] as string; }
                set { this["RAL"] = (object)value ?? DBNull.Value; }
            }

            public short SolidezLuz
            {
                // The unboxing cast requires an Int16 in the column; DBNull from an unset column
                // throws here.
                get { return (short)this["SolidezLuz"]; }
                set { this["SolidezLuz"] = value; }
            }

            public string Temperatura
            {
                get { return this["Temperatura"] as string; }
                set { this["Temperatura"] = (object)value ?? DBNull.Value; }
            }

            public bool TieneSolidezIntemperie
            {
                get { return (bool)this["TieneSolidezIntemperie"]; }
                set { this["TieneSolidezIntemperie"] = value; }
            }

            public bool UsoAlimentario
            {
                get { return (bool)this["UsoAlimentario"]; }
                set { this["UsoAlimentario"] = value; }
            }

            public string Aditivo1
            {
                // The three additive columns are independent texts; a null assignment stores
                // DBNull and reads back as null.
                get { return this["Aditivo1"] as string; }
                set { this["Aditivo1"] = (object)value ?? DBNull.Value; }
            }

            public string Aditivo2
            {
                get { return this["Aditivo2"] as string; }
                set { this["Aditivo2"] = (object)value ?? DBNull.Value; }
            }

            public string Aditivo3
            {
                get { return this["Aditivo3"] as string; }
                set { this["Aditivo3"] = (object)value ?? DBNull.Value; }
            }

            public bool Dialirides
            {
                get { return (bool)this["Dialirides"]; }
                set { this["Dialirides"] = value; }
            }
        }

        public class SolidezIntemperieDataTable : TypedTableBase<SolidezIntemperieRow>
        {
            public SolidezIntemperieDataTable()
            {
                TableName = "SolidezIntemperie";
                // CodigoArticulo and CodigoMaterial are ordinary columns with no key or uniqueness
                // rule, so duplicate pairs are accepted.
                Columns.Add("CodigoArticulo", typeof(string));
                Columns.Add("CodigoMaterial", typeof(string));
                Columns.Add("Descripcion", typeof(string));
                // Both quantities are Int32 columns; a row created without them holds DBNull.
                Columns.Add("Cantidad1", typeof(int));
                Columns.Add("Cantidad2", typeof(int));
            }

            public int Count { get { return Rows.Count; } }

            public SolidezIntemperieRow this[int index] { get { return (SolidezIntemperieRow)Rows[index]; } }

            public SolidezIntemperieRow NewSolidezIntemperieRow() { return (SolidezIntemperieRow)NewRow(); }

            /// <summary>
            /// Rows must come from NewSolidezIntemperieRow on this same table, since Rows.Add
            /// rejects a row that belongs to another table.
            /// </summary>
            public void AddSolidezIntemperieRow(SolidezIntemperieRow row) { Rows.Add(row); }

            protected override DataTable CreateInstance() { return new SolidezIntemperieDataTable(); }

            protected override Type GetRowType() { return typeof(SolidezIntemperieRow); }

            /// <summary>
            /// This override is what makes NewRow return a SolidezIntemperieRow, which the casts in
            /// the indexer and NewSolidezIntemperieRow rely on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SolidezIntemperieRow(builder); }
        }

        public class SolidezIntemperieRow : DataRow
        {
            internal SolidezIntemperieRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string CodigoArticulo
            {
                get { return this["CodigoArticulo"] as string; }
                set { this["CodigoArticulo"] = (object)value ?? DBNull.Value; }
            }

            public string CodigoMaterial
            {
                get { return this["CodigoMaterial"] as string; }
                set { this["CodigoMaterial"] = (object)value ?? DBNull.Value; }
            }

            public string Descripcion
            {
                get { return this["Descripcion"] as string; }
                set { this["Descripcion"] = (object)value ?? DBNull.Value; }
            }

            public int Cantidad1
            {
                // An unset Cantidad1 holds DBNull and the int cast throws. For example, a row with
                // only Descripcion "PP" and Cantidad1 3 set reads Cantidad1 back as 3.
                get { return (int)this["Cantidad1"]; }
                set { this["Cantidad1"] = value; }
            }

            public int Cantidad2
            {
                // Cantidad2 left unset throws on read in the same way as Cantidad1.
                get { return (int)this["Cantidad2"]; }
                set { this["Cantidad2"] = value; }
            }
        }
    }
}
