/*
 * Holds the data for one safety data sheet report as a typed ADO.NET DataSet: a header table of
 * texts and flags with a Codigo column, four detail tables that carry a CodigoArticulo column, and
 * a table of image paths. Each table subclasses TypedTableBase and pairs with a DataRow subclass
 * whose properties read and write columns by name, while the table overrides make DataTable build,
 * copy and type its rows as that subclass. The constructor creates and attaches every table. No
 * relations, keys or constraints are declared, so any link between rows of different tables rests
 * on callers writing matching values.
 */
using System;
using System.Data;

namespace FENREVIA.DT.Informes.Datasources
{
    /// <summary>
    /// Safety data sheet: the article row, its hazardous components, standards, SVHC of annexes XIV
    /// and XVII, and the scenario image files.
    /// </summary>
    public class dsHojaSeguridad : DataSet
    {
        /// <summary>
        /// Builds the whole schema eagerly: every table and all its columns exist once the set is
        /// constructed, so callers can add rows without loading a schema first; a fresh set holds
        /// no rows.
        /// </summary>
        public dsHojaSeguridad()
        {
            DataSetName = "dsHojaSeguridad";
            // Each statement assigns the new table to its property and adds that same instance to
            // Tables in one step; Tables.Add rejects a second table with a name already in the
            // collection, so every TableName set below must stay distinct.
            Tables.Add(DatosSeguridad = new DatosSeguridadDataTable());
            Tables.Add(ComponentesPeligrosos = new ComponentesPeligrososDataTable());
            Tables.Add(Normas = new NormasDataTable());
            Tables.Add(SVHCAnexo14 = new SVHCAnexo14DataTable());
            Tables.Add(SVHCAnexo17 = new SVHCAnexo17DataTable());
            Tables.Add(Escenarios = new EscenariosDataTable());
        }

        /// <summary>
        /// The private setters leave the constructor as the only code here that assigns these, so
        /// each property keeps referring to the instance it created for the life of the set.
        /// </summary>
        public DatosSeguridadDataTable DatosSeguridad { get; private set; }
        public ComponentesPeligrososDataTable ComponentesPeligrosos { get; private set; }
        public NormasDataTable Normas { get; private set; }
        public SVHCAnexo14DataTable SVHCAnexo14 { get; private set; }
        public SVHCAnexo17DataTable SVHCAnexo17 { get; private set; }
        public EscenariosDataTable Escenarios { get; private set; }

        /// <summary>
        /// Header table of the sheet, with string texts, bool flags and the short EstadoFisico;
        /// each of the five tables after it follows the same pattern of members.
        /// </summary>
        public class DatosSeguridadDataTable : TypedTableBase<DatosSeguridadRow>
        {
            public DatosSeguridadDataTable()
            {
                TableName = "DatosSeguridad";
                // Columns are added with only a name and a type, so they allow DBNull, have no
                // default value and form no key; a new row starts with DBNull in every column.
                Columns.Add("Codigo", typeof(string));
                Columns.Add("Descripcion", typeof(string));
                Columns.Add("Color", typeof(string));
                Columns.Add("Carrier", typeof(string));
                Columns.Add("MetalPesado", typeof(bool));
                Columns.Add("Temperatura", typeof(string));
                Columns.Add("ToxicidadAditivo", typeof(string));
                Columns.Add("ToxicidadPigmento", typeof(string));
                Columns.Add("Dialirides", typeof(bool));
                Columns.Add("GrupoTecnologico", typeof(string));
                Columns.Add("EsMezclaColorantes", typeof(bool));
                Columns.Add("EsDispersionColorantes", typeof(bool));
                Columns.Add("ContieneComponentesPeligrosos", typeof(bool));
                Columns.Add("NoRequiereNotificacionComponentesPeligrosos", typeof(bool));
                Columns.Add("ContieneCromo", typeof(bool));
                Columns.Add("ContieneCadmio", typeof(bool));
                Columns.Add("ProduceGasesToxicos", typeof(bool));
                Columns.Add("ProduceGasesToxicosVerDetalle", typeof(bool));
                Columns.Add("EstadoFisico", typeof(short));
                Columns.Add("EsBiodegradable", typeof(bool));
                Columns.Add("EsIrritante", typeof(bool));
                Columns.Add("ContieneAnexo14", typeof(bool));
                Columns.Add("ContieneAnexo17", typeof(bool));
            }

            /// <summary>
            /// Returns Rows.Count, which still includes rows marked Deleted until AcceptChanges
            /// removes them: after adding two rows, calling AcceptChanges and then Delete on one,
            /// Count is still 2.
            /// </summary>
            public int Count { get { return Rows.Count; } }

            /// <summary>
            /// Casts the row at that position; an index outside 0 to Count-1 throws, and a row
            /// marked Deleted is still returned.
            /// </summary>
            public DatosSeguridadRow this[int index] { get { return (DatosSeguridadRow)Rows[index]; } }

            /// <summary>
            /// NewRow goes through NewRowFromBuilder below, so the cast holds; the row has this
            /// table's columns but stays detached and is not counted until it is passed to
            /// AddDatosSeguridadRow.
            /// </summary>
            public DatosSeguridadRow NewDatosSeguridadRow() { return (DatosSeguridadRow)NewRow(); }

            /// <summary>
            /// Rows.Add throws if the row already belongs to a table or was made by a different
            /// table, so a row from NewDatosSeguridadRow can be added once, and only to this table.
            /// </summary>
            public void AddDatosSeguridadRow(DatosSeguridadRow row) { Rows.Add(row); }

            /// <summary>
            /// DataTable calls this when it copies the table, for example through Clone or Copy, so
            /// the copy keeps this type.
            /// </summary>
            protected override DataTable CreateInstance() { return new DatosSeguridadDataTable(); }

            /// <summary>
            /// DataTable uses this type for the row arrays it builds, such as the result of Select,
            /// so their elements are DatosSeguridadRow.
            /// </summary>
            protected override Type GetRowType() { return typeof(DatosSeguridadRow); }

            /// <summary>
            /// Every NewRow call on this table ends here, which is why the casts to
            /// DatosSeguridadRow elsewhere in the table hold.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DatosSeguridadRow(builder); }
        }

        /// <summary>
        /// String properties turn DBNull into null and back, while the bool and short properties
        /// cast the stored object directly.
        /// </summary>
        public class DatosSeguridadRow : DataRow
        {
            internal DatosSeguridadRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Setting null stores DBNull, and reading DBNull through as string gives null again:
            /// after Codigo = null, reading Codigo returns null.
            /// </summary>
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

            public string Color
            {
                get { return this["Color"] as string; }
                set { this["Color"] = (object)value ?? DBNull.Value; }
            }

            public string Carrier
            {
                get { return this["Carrier"] as string; }
                set { this["Carrier"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// The cast to bool has no DBNull check, so reading a flag on a new row before it has
            /// been set throws InvalidCastException; every bool column of a row needs a value
            /// before that property is read.
            /// </summary>
            public bool MetalPesado
            {
                get { return (bool)this["MetalPesado"]; }
                set { this["MetalPesado"] = value; }
            }

            public string Temperatura
            {
                get { return this["Temperatura"] as string; }
                set { this["Temperatura"] = (object)value ?? DBNull.Value; }
            }

            public string ToxicidadAditivo
            {
                get { return this["ToxicidadAditivo"] as string; }
                set { this["ToxicidadAditivo"] = (object)value ?? DBNull.Value; }
            }

            public string ToxicidadPigmento
            {
                get { return this["ToxicidadPigmento"] as string; }
                set { this["ToxicidadPigmento"] = (object)value ?? DBNull.Value; }
            }

            public bool Dialirides
            {
                get { return (bool)this["Dialirides"]; }
                set { this["Dialirides"] = value; }
            }

            public string GrupoTecnologico
            {
                get { return this["GrupoTecnologico"] as string; }
                set { this["GrupoTecnologico"] = (object)value ?? DBNull.Value; }
            }

            public bool EsMezclaColorantes
            {
                get { return (bool)this["EsMezclaColorantes"]; }
                set { this["EsMezclaColorantes"] = value; }
            }

            public bool EsDispersionColorantes
            {
                get { return (bool)this["EsDispersionColorantes"]; }
                set { this["EsDispersionColorantes"] = value; }
            }

            public bool ContieneComponentesPeligrosos
            {
                get { return (bool)this["ContieneComponentesPeligrosos"]; }
                set { this["ContieneComponentesPeligrosos"] = value; }
            }

            public bool NoRequiereNotificacionComponentesPeligrosos
            {
                get { return (bool)this["NoRequiereNotificacionComponentesPeligrosos"]; }
                set { this["NoRequiereNotificacionComponentesPeligrosos"] = value; }
            }

            public bool ContieneCromo
            {
                get { return (bool)this["ContieneCromo"]; }
                set { this["ContieneCromo"] = value; }
            }

            public bool ContieneCadmio
            {
                get { return (bool)this["ContieneCadmio"]; }
                set { this["ContieneCadmio"] = value; }
            }

            public bool ProduceGasesToxicos
            {
                get { return (bool)this["ProduceGasesToxicos"]; }
                set { this["ProduceGasesToxicos"] = value; }
            }

            public bool ProduceGasesToxicosVerDetalle
            {
                get { return (bool)this["ProduceGasesToxicosVerDetalle"]; }
                set { this["ProduceGasesToxicosVerDetalle"] = value; }
            }

            /// <summary>
            /// Unboxes the stored value as exactly short; like the bool flags, it throws while the
            /// column still holds DBNull.
            /// </summary>
            public short EstadoFisico
            {
                get { return (short)this["EstadoFisico"]; }
                set { this["EstadoFisico"] = value; }
            }

            public bool EsBiodegradable
            {
                get { return (bool)this["EsBiodegradable"]; }
                set { this["EsBiodegradable"] = value; }
            }

            public bool EsIrritante
            {
                get { return (bool)this["EsIrritante"]; }
                set { this["EsIrritante"] = value; }
            }

            public bool ContieneAnexo14
            {
                get { return (bool)this["ContieneAnexo14"]; }
                set { this["ContieneAnexo14"] = value; }
            }

            public bool ContieneAnexo17
            {
                get { return (bool)this["ContieneAnexo17"]; }
                set { this["ContieneAnexo17"] = value; }
            }
        }

        /// <summary>
        /// Detail table of hazardous components; CodigoArticulo is a plain string column, so which
        /// header row a component goes with depends only on the value callers write there.
        /// </summary>
        public class ComponentesPeligrososDataTable : TypedTableBase<ComponentesPeligrososRow>
        {
            public ComponentesPeligrososDataTable()
            {
                TableName = "ComponentesPeligrosos";
                Columns.Add("CAS", typeof(string));
                Columns.Add("CodigoArticulo", typeof(string));
                Columns.Add("Componente", typeof(string));
                // The two content bounds are decimal and have no null handling on the row, so each
                // must be set before it is read; ContenidoPorcentaje is a separate string column.
                Columns.Add("ContenidoInferior", typeof(decimal));
                Columns.Add("ContenidoSuperior", typeof(decimal));
                Columns.Add("EC", typeof(string));
                Columns.Add("ContenidoPorcentaje", typeof(string));
                Columns.Add("Nombre", typeof(string));
                Columns.Add("Norma", typeof(string));
                Columns.Add("NormaDescripcion", typeof(string));
                Columns.Add("Tipo", typeof(string));
                Columns.Add("Registro", typeof(string));
            }

            public int Count { get { return Rows.Count; } }

            public ComponentesPeligrososRow this[int index] { get { return (ComponentesPeligrososRow)Rows[index]; } }

            public ComponentesPeligrososRow NewComponentesPeligrososRow() { return (ComponentesPeligrososRow)NewRow(); }

            public void AddComponentesPeligrososRow(ComponentesPeligrososRow row) { Rows.Add(row); }

            protected override DataTable CreateInstance() { return new ComponentesPeligrososDataTable(); }

            protected override Type GetRowType() { return typeof(ComponentesPeligrososRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ComponentesPeligrososRow(builder); }
        }

        public class ComponentesPeligrososRow : DataRow
        {
            internal ComponentesPeligrososRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string CAS
            {
                get { return this["CAS"] as string; }
                set { this["CAS"] = (object)value ?? DBNull.Value; }
            }

            public string CodigoArticulo
            {
                get { return this["CodigoArticulo"] as string; }
                set { this["CodigoArticulo"] = (object)value ?? DBNull.Value; }
            }

            public string Componente
            {
                get { return this["Componente"] as string; }
                set { this["Componente"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// Direct unbox of the stored decimal; a DBNull value throws, as for the bool flags.
            /// </summary>
            public decimal ContenidoInferior
            {
                get { return (decimal)this["ContenidoInferior"]; }
                set { this["ContenidoInferior"] = value; }
            }

            public decimal ContenidoSuperior
            {
                get { return (decimal)this["ContenidoSuperior"]; }
                set { this["ContenidoSuperior"] = value; }
            }

            public string EC
            {
                get { return this["EC"] as string; }
                set { this["EC"] = (object)value ?? DBNull.Value; }
            }

            public string ContenidoPorcentaje
            {
                get { return this["ContenidoPorcentaje"] as string; }
                set { this["ContenidoPorcentaje"] = (object)value ?? DBNull.Value; }
            }

            public string Nombre
            {
                get { return this["Nombre"] as string; }
                set { this["Nombre"] = (object)value ?? DBNull.Value; }
            }

            public string Norma
            {
                get { return this["Norma"] as string; }
                set { this["Norma"] = (object)value ?? DBNull.Value; }
            }

            public string NormaDescripcion
            {
                get { return this["NormaDescripcion"] as string; }
                set { this["NormaDescripcion"] = (object)value ?? DBNull.Value; }
            }

            public string Tipo
            {
                get { return this["Tipo"] as string; }
                set { this["Tipo"] = (object)value ?? DBNull.Value; }
            }

            public string Registro
            {
                get { return this["Registro"] as string; }
                set { this["Registro"] = (object)value ?? DBNull.Value; }
            }
        }

        /// <summary>
        /// Standards for an article; TipoClasificacion is the only value-type column here, so the
        /// other three may be left null.
        /// </summary>
        public class NormasDataTable : TypedTableBase<NormasRow>
        {
            public NormasDataTable()
            {
                TableName = "Normas";
                Columns.Add("CodigoArticulo", typeof(string));
                Columns.Add("DescripcionNorma", typeof(string));
                Columns.Add("Norma", typeof(string));
                Columns.Add("TipoClasificacion", typeof(short));
            }

            public int Count { get { return Rows.Count; } }

            public NormasRow this[int index] { get { return (NormasRow)Rows[index]; } }

            public NormasRow NewNormasRow() { return (NormasRow)NewRow(); }

            public void AddNormasRow(NormasRow row) { Rows.Add(row); }

            protected override DataTable CreateInstance() { return new NormasDataTable(); }

            protected override Type GetRowType() { return typeof(NormasRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new NormasRow(builder); }
        }

        public class NormasRow : DataRow
        {
            internal NormasRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string CodigoArticulo
            {
                get { return this["CodigoArticulo"] as string; }
                set { this["CodigoArticulo"] = (object)value ?? DBNull.Value; }
            }

            public string DescripcionNorma
            {
                get { return this["DescripcionNorma"] as string; }
                set { this["DescripcionNorma"] = (object)value ?? DBNull.Value; }
            }

            public string Norma
            {
                get { return this["Norma"] as string; }
                set { this["Norma"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// Throws on read while TipoClasificacion still holds DBNull.
            /// </summary>
            public short TipoClasificacion
            {
                get { return (short)this["TipoClasificacion"]; }
                set { this["TipoClasificacion"] = value; }
            }
        }

        /// <summary>
        /// Both SVHC tables have the same two string columns and differ only in their class and
        /// TableName, which keeps their rows apart in the set.
        /// </summary>
        public class SVHCAnexo14DataTable : TypedTableBase<SVHCAnexo14Row>
        {
            public SVHCAnexo14DataTable()
            {
                TableName = "SVHCAnexo14";
                Columns.Add("CodigoArticulo", typeof(string));
                Columns.Add("Descripcion", typeof(string));
            }

            public int Count { get { return Rows.Count; } }

            public SVHCAnexo14Row this[int index] { get { return (SVHCAnexo14Row)Rows[index]; } }

            public SVHCAnexo14Row NewSVHCAnexo14Row() { return (SVHCAnexo14Row)NewRow(); }

            public void AddSVHCAnexo14Row(SVHCAnexo14Row row) { Rows.Add(row); }

            protected override DataTable CreateInstance() { return new SVHCAnexo14DataTable(); }

            protected override Type GetRowType() { return typeof(SVHCAnexo14Row); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SVHCAnexo14Row(builder); }
        }

        public class SVHCAnexo14Row : DataRow
        {
            internal SVHCAnexo14Row(DataRowBuilder builder) : base(builder)
            {
            }

            public string CodigoArticulo
            {
                get { return this["CodigoArticulo"] as string; }
                set { this["CodigoArticulo"] = (object)value ?? DBNull.Value; }
            }

            public string Descripcion
            {
                get { return this["Descripcion"] as string; }
                set { this["Descripcion"] = (object)value ?? DBNull.Value; }
            }
        }

        /// <summary>
        /// Same shape as SVHCAnexo14DataTable; rows from one cannot be added to the other, because
        /// each row is made by its own table.
        /// </summary>
        public class SVHCAnexo17DataTable : TypedTableBase<SVHCAnexo17Row>
        {
            public SVHCAnexo17DataTable()
            {
                TableName = "SVHCAnexo17";
                Columns.Add("CodigoArticulo", typeof(string));
                Columns.Add("Descripcion", typeof(string));
            }

            public int Count { get { return Rows.Count; } }

            public SVHCAnexo17Row this[int index] { get { return (SVHCAnexo17Row)Rows[index]; } }

            public SVHCAnexo17Row NewSVHCAnexo17Row() { return (SVHCAnexo17Row)NewRow(); }

            public void AddSVHCAnexo17Row(SVHCAnexo17Row row) { Rows.Add(row); }

            protected override DataTable CreateInstance() { return new SVHCAnexo17DataTable(); }

            protected override Type GetRowType() { return typeof(SVHCAnexo17Row); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SVHCAnexo17Row(builder); }
        }

        public class SVHCAnexo17Row : DataRow
        {
            internal SVHCAnexo17Row(DataRowBuilder builder) : base(builder)
            {
            }

            public string CodigoArticulo
            {
                get { return this["CodigoArticulo"] as string; }
                set { this["CodigoArticulo"] = (object)value ?? DBNull.Value; }
            }

            public string Descripcion
            {
                get { return this["Descripcion"] as string; }
                set { this["Descripcion"] = (object)value ?? DBNull.Value; }
            }
        }

        /// <summary>
        /// Holds only image paths; no column in this table refers to an article code.
        /// </summary>
        public class EscenariosDataTable : TypedTableBase<EscenariosRow>
        {
            public EscenariosDataTable()
            {
                TableName = "Escenarios";
                Columns.Add("RutaImagen", typeof(string));
            }

            public int Count { get { return Rows.Count; } }

            public EscenariosRow this[int index] { get { return (EscenariosRow)Rows[index]; } }

            public EscenariosRow NewEscenariosRow() { return (EscenariosRow)NewRow(); }

            public void AddEscenariosRow(EscenariosRow row) { Rows.Add(row); }

            protected override DataTable CreateInstance() { return new EscenariosDataTable(); }

            protected override Type GetRowType() { return typeof(EscenariosRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new EscenariosRow(builder); }
        }

        public class EscenariosRow : DataRow
        {
            internal EscenariosRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// The only column of the row; null assigned here is stored as DBNull, so a row with no
            /// path reads back null.
            /// </summary>
            public string RutaImagen
            {
                get { return this["RutaImagen"] as string; }
                set { this["RutaImagen"] = (object)value ?? DBNull.Value; }
            }
        }
    }
}
