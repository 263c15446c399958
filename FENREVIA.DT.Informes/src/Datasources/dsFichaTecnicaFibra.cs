/*
 * Typed dataset with a single DatosTecnicosFibra table describing one fibre article. Most values
 * are free text: colour coordinates, density, dosage and melting point. They sit alongside three
 * flags, a decimal concentration and three short temperatures. The constructor creates the table
 * and registers it under the property, and rows are made with NewDatosTecnicosFibraRow and
 * attached with AddDatosTecnicosFibraRow. String accessors translate null to DBNull and back,
 * while flag, decimal and short accessors cast the stored value and throw on an unset column.
 */
using System;
using System.Data;

namespace FENREVIA.DT.Informes.Datasources
{
    /// <summary>
    /// Technical data sheet of a fibre article.
    /// </summary>
    public class dsFichaTecnicaFibra : DataSet
    {
        public dsFichaTecnicaFibra()
        {
            DataSetName = "dsFichaTecnicaFibra";
            // The property and the Tables entry share the one table created here.
            Tables.Add(DatosTecnicosFibra = new DatosTecnicosFibraDataTable());
        }

        public DatosTecnicosFibraDataTable DatosTecnicosFibra { get; private set; }

        public class DatosTecnicosFibraDataTable : TypedTableBase<DatosTecnicosFibraRow>
        {
            public DatosTecnicosFibraDataTable()
            {
                TableName = "DatosTecnicosFibra";
                Columns.Add("Carrier", typeof(string));
                Columns.Add("Codigo", typeof(string));
                Columns.Add("Descripcion", typeof(string));
                Columns.Add("MaterialUso", typeof(string));
                Columns.Add("SolidezLuz", typeof(string));
                // The colour coordinates are declared as strings, so any numeric formatting comes
                // from whatever fills them.
                Columns.Add("ColorL", typeof(string));
                Columns.Add("ColorA", typeof(string));
                Columns.Add("ColorB", typeof(string));
                Columns.Add("ColorC", typeof(string));
                Columns.Add("ColorH", typeof(string));
                // EsColorLAB and EsColorLCH are separate flags, and nothing in this table prevents
                // both, or neither, from being true.
                Columns.Add("EsColorLAB", typeof(bool));
                Columns.Add("EsColorLCH", typeof(bool));
                Columns.Add("ColorIntensidad", typeof(string));
                Columns.Add("DensidadAparente", typeof(string));
                Columns.Add("DescripcionTipoFibra", typeof(string));
                Columns.Add("Dosificacion", typeof(string));
                Columns.Add("DispersionColor", typeof(string));
                Columns.Add("EsUnitario", typeof(bool));
                // PorcentajeConcentracion is a decimal, unlike the string columns for dosage and
                // density, so it needs a value of that type.
                Columns.Add("PorcentajeConcentracion", typeof(decimal));
                Columns.Add("ProductConditioning", typeof(string));
                Columns.Add("PuntoFusion", typeof(string));
                // The three fusion temperatures are Int16 columns, limited to -32768 through
                // 32767. PuntoFusion, declared just above, is a separate text column.
                Columns.Add("TemperaturaFusionDesde", typeof(short));
                Columns.Add("TemperaturaFusionHasta", typeof(short));
                Columns.Add("TemperaturaFusionMaxima", typeof(short));
                Columns.Add("TipoFibra", typeof(string));
            }

            public int Count { get { return Rows.Count; } }

            public DatosTecnicosFibraRow this[int index] { get { return (DatosTecnicosFibraRow)Rows[index]; } }

            /// <summary>
            /// NewRow goes through NewRowFromBuilder, which is why this cast to
            /// DatosTecnicosFibraRow holds; the row stays detached until added.
            /// </summary>
            public DatosTecnicosFibraRow NewDatosTecnicosFibraRow() { return (DatosTecnicosFibraRow)NewRow(); }

            public void AddDatosTecnicosFibraRow(DatosTecnicosFibraRow row) { Rows.Add(row); }

            /// <summary>
            /// Clone and Copy of the table produce this typed class through CreateInstance.
            /// </summary>
            protected override DataTable CreateInstance() { return new DatosTecnicosFibraDataTable(); }

            protected override Type GetRowType() { return typeof(DatosTecnicosFibraRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DatosTecnicosFibraRow(builder); }
        }

        public class DatosTecnicosFibraRow : DataRow
        {
            internal DatosTecnicosFibraRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Carrier
            {
                // "as string" turns DBNull into null, so an unset Carrier reads as null.
                get { return this["Carrier"] as string; }
                set { this["Carrier"] = (object)value ?? DBNull.Value; }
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

            public string MaterialUso
            {
                get { return this["MaterialUso"] as string; }
                set { this["MaterialUso"] = (object)value ?? DBNull.Value; }
            }

            public string SolidezLuz
            {
                get { return this["SolidezLuz"] as string; }
                set { this["SolidezLuz"] = (object)value ?? DBNull.Value; }
            }

            public string ColorL
            {
                get { return this["ColorL"] as string; }
                set { this["ColorL"] = (object)value ?? DBNull.Value; }
            }

            public string ColorA
            {
                get { return this["ColorA"] as string; }
                set { this["ColorA"] = (object)value ?? DBNull.Value; }
            }

            public string ColorB
            {
                get { return this["ColorB"] as string; }
                set { this["ColorB"] = (object)value ?? DBNull.Value; }
            }

            public string ColorC
            {
                get { return this["ColorC"] as string; }
                set { this["ColorC"] = (object)value ?? DBNull.Value; }
            }

            public string ColorH
            {
                get { return this["ColorH"] as string; }
                set { this["ColorH"] = (object)value ?? DBNull.Value; }
            }

            public bool EsColorLAB
            {
                // Like every flag here, an unset EsColorLAB holds DBNull and this cast throws
                // InvalidCastException.
                get { return (bool)this["EsColorLAB"]; }
                set { this["EsColorLAB"] = value; }
            }

            public bool EsColorLCH
            {
                get { return (bool)this["EsColorLCH"]; }
                set { this["EsColorLCH"] = value; }
            }

            public string ColorIntensidad
            {
                get { return this["ColorIntensidad"] as string; }
                set { this["ColorIntensidad"] = (object)value ?? DBNull.Value; }
            }

            public string DensidadAparente
            {
                get { return this["DensidadAparente"] as string; }
                set { this["DensidadAparente"] = (object)value ?? DBNull.Value; }
            }

            public string DescripcionTipoFibra
            {
                get { return this["DescripcionTipoFibra"] as string; }
                set { this["DescripcionTipoFibra"] = (object)value ?? DBNull.Value; }
            }

            public string Dosificacion
            {
                get { return this["Dosificacion"] as string; }
                set { this["Dosificacion"] = (object)value ?? DBNull.Value; }
            }

            public string DispersionColor
            {
                get { return this["DispersionColor"] as string; }
                set { this["DispersionColor"] = (object)value ?? DBNull.Value; }
            }

            public bool EsUnitario
            {
                get { return (bool)this["EsUnitario"]; }
                set { this["EsUnitario"] = value; }
            }

            public decimal PorcentajeConcentracion
            {
                // Reading an unset PorcentajeConcentracion throws, because DBNull cannot be
                // unboxed to decimal.
                get { return (decimal)this["PorcentajeConcentracion"]; }
                set { this["PorcentajeConcentracion"] = value; }
            }

            public string ProductConditioning
            {
                get { return this["ProductConditioning"] as string; }
                set { this["ProductConditioning"] = (object)value ?? DBNull.Value; }
            }

            public string PuntoFusion
            {
                get { return this["PuntoFusion"] as string; }
                set { this["PuntoFusion"] = (object)value ?? DBNull.Value; }
            }

            public short TemperaturaFusionDesde
            {
                // The stored value is an Int16, so the unboxing cast to short matches the column
                // type. The setter takes short, so callers must convert wider numbers themselves.
                // For example, the literal 260 fits a short and reads back as 260.
                get { return (short)this["TemperaturaFusionDesde"]; }
                set { this["TemperaturaFusionDesde"] = value; }
            }

            public short TemperaturaFusionHasta
            {
                get { return (short)this["TemperaturaFusionHasta"]; }
                set { this["TemperaturaFusionHasta"] = value; }
            }

            public short TemperaturaFusionMaxima
            {
                // An unset TemperaturaFusionMaxima holds DBNull and throws InvalidCastException
                // here.
                get { return (short)this["TemperaturaFusionMaxima"]; }
                set { this["TemperaturaFusionMaxima"] = value; }
            }

            public string TipoFibra
            {
                // A null TipoFibra is stored as DBNull and read back as null.
                get { return this["TipoFibra"] as string; }
                set { this["TipoFibra"] = (object)value ?? DBNull.Value; }
            }
        }
    }
}
