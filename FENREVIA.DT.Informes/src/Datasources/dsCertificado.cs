/*
 * Typed ADO.NET dataset holding one Certificado table of text fields and five yes/no flags. The
 * constructor creates the table, stores it in the property and registers it in Tables, so both
 * refer to the same instance. Rows come from NewCertificadoRow, which reaches NewRowFromBuilder
 * and so yields a CertificadoRow, and they are attached with AddCertificadoRow. Text properties
 * translate null to and from DBNull; flag properties cast the stored value directly.
 */
using System;
using System.Data;

namespace FENREVIA.DT.Informes.Datasources
{
    /// <summary>
    /// Compliance certificate: one row per article and plant.
    /// </summary>
    public class dsCertificado : DataSet
    {
        public dsCertificado()
        {
            DataSetName = "dsCertificado";
            // Assigning and adding in one expression keeps the private-setter property and the
            // Tables entry pointing at the same table.
            Tables.Add(Certificado = new CertificadoDataTable());
        }

        public CertificadoDataTable Certificado { get; private set; }

        public class CertificadoDataTable : TypedTableBase<CertificadoRow>
        {
            public CertificadoDataTable()
            {
                TableName = "Certificado";
                Columns.Add("Codigo", typeof(string));
                Columns.Add("Descripcion", typeof(string));
                Columns.Add("MetalesPesados", typeof(bool));
                Columns.Add("PCB", typeof(bool));
                Columns.Add("SVHC", typeof(bool));
                Columns.Add("Ftalatos", typeof(bool));
                Columns.Add("Bisfenol", typeof(bool));
            }

            public int Count { get { return Rows.Count; } }

            public CertificadoRow this[int index] { get { return (CertificadoRow)Rows[index]; } }

            public CertificadoRow NewCertificadoRow() { return (CertificadoRow)NewRow(); }

            /// <summary>
            /// Rows.Add throws ArgumentException when the row already belongs to this table or to
            /// another one.
            /// </summary>
            public void AddCertificadoRow(CertificadoRow row) { Rows.Add(row); }

            /// <summary>
            /// DataTable.Clone and Copy call CreateInstance, so copies keep the typed table class.
            /// </summary>
            protected override DataTable CreateInstance() { return new CertificadoDataTable(); }

            protected override Type GetRowType() { return typeof(CertificadoRow); }

            /// <summary>
            /// This override makes NewRow return a CertificadoRow, which is what lets the casts in
            /// NewCertificadoRow and the indexer succeed.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CertificadoRow(builder); }
        }

        public class CertificadoRow : DataRow
        {
            internal CertificadoRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Codigo
            {
                get { return this["Codigo"] as string; }
                // A null string is written as DBNull; the getter's "as string" then reads DBNull
                // back as null.
                set { this["Codigo"] = (object)value ?? DBNull.Value; }
            }

            public string Descripcion
            {
                get { return this["Descripcion"] as string; }
                set { this["Descripcion"] = (object)value ?? DBNull.Value; }
            }

            public bool MetalesPesados
            {
                // A column that was never assigned holds DBNull, and this cast then throws
                // InvalidCastException. For example, a row with only SVHC set fails on reading
                // PCB.
                get { return (bool)this["MetalesPesados"]; }
                set { this["MetalesPesados"] = value; }
            }

            public bool PCB
            {
                get { return (bool)this["PCB"]; }
                set { this["PCB"] = value; }
            }

            public bool SVHC
            {
                get { return (bool)this["SVHC"]; }
                set { this["SVHC"] = value; }
            }

            public bool Ftalatos
            {
                get { return (bool)this["Ftalatos"]; }
                set { this["Ftalatos"] = value; }
            }

            public bool Bisfenol
            {
                get { return (bool)this["Bisfenol"]; }
                set { this["Bisfenol"] = value; }
            }
        }
    }
}
