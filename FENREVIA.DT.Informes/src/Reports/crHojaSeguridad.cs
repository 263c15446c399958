/*
 * Adapts a Crystal Reports ReportClass to the embedded crHojaSeguridad.rpt. The constructor passes
 * the full list of parameter names, then declares four subreports, each with the subset of those
 * names it takes, and the overrides fix the resource names and the generator flag. Names are
 * repeated as plain strings, so a parameter renamed in one call has to be renamed wherever else it
 * appears.
 */
namespace FENREVIA.DT.Informes.Reports
{
    /// <summary>
    /// Typed wrapper over the safety data sheet report: a parameter for every HojaSeguridad text
    /// and the five scenario image paths; subreports crPeligrosos (S1_ texts), crNormas (S2_
    /// texts), crAnexoXIV and crAnexoXVII (S3_ texts).
    /// </summary>
    public class crHojaSeguridad : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
        public crHojaSeguridad()
		{
            // Names go in exactly as written, with mixed casing such as "de", "y" and "Pagina";
            // the S1_, S2_ and S3_ names here reappear verbatim in the DeclareSubreport calls
            // below, and PathEscenario1 to PathEscenario5 close the list.
            DeclareParameters("de", "F11_Cancer_Cromo", "F11_Cancer_NoCromo",
                "F11_Corrosion_Irritante", "F11_Corrosion_NoIrritante", "F11_Dosis_Cromo",
                "F11_Dosis_NoCromo", "F11_Muta_Cromo", "F11_Muta_NoCromo", "F11_Reproduccion_Cromo",
                "F11_Reproduccion_NoCromo", "F12_Cromo", "F12_NoCromo", "F12_Persistencia_Bio",
                "F3_Descripcion_Dispersion", "F3_Descripcion_Mezcla", "F3_NoPeligrosos",
                "F3_Peligrosos", "F3_Peligrosos_NoNotificar", "F4_Sintomas_Cromo",
                "F4_Sintomas_NoCromo", "F5_Cadmio", "F5_Cromo", "F5_Dialirides",
                "F5_Extincion_Metal", "F5_Extincion_NoMetal", "F5_GasesToxicos", "F5_NoDialirides",
                "F5_NoExtincion_Metal", "F5_NoExtincion_NoMetal", "F5_Vacio", "F9_Estado_Liquido",
                "F9_Estado_Polvo", "F9_Estado_Solido", "FechaEmision", "P1_1_Titulo", "P1_2_Titulo",
                "P1_2_Uso", "P1_2_UsoColoracion", "P1_2_UsoIndustrial", "P1_2_UsoProfesional",
                "P1_3_Email", "P1_3_Identificacion", "P1_3_Planta", "P1_3_Telefono",
                "P1_3_TelefonoHorario", "P1_3_Titulo", "P1_NombreComercial", "P1_Titulo",
                "P10_1_Reactividad", "P10_1_ReactividadTexto", "P10_1_Titulo", "P10_2_Estabilidad",
                "P10_2_EstabilidadTexto", "P10_2_Titulo", "P10_3_Reacciones",
                "P10_3_ReaccionesTexto", "P10_3_Titulo", "P10_4_Evitar", "P10_4_EvitarTexto",
                "P10_4_Titulo", "P10_5_Materiales", "P10_5_MaterialesTexto", "P10_5_Titulo",
                "P10_6_Productos", "P10_6_ProductosTexto", "P10_6_ProductosTexto2", "P10_6_Titulo",
                "P10_Titulo", "P11_1_Cancer", "P11_1_Dosis", "P11_1_Muta", "P11_1_Oral",
                "P11_1_OralTexto", "P11_1_Reproduccion", "P11_1_Resto", "P11_1_RestoTexto",
                "P11_1_Titulo", "P11_Titulo", "P12_1_Titulo", "P12_1_Toxicidad",
                "P12_1_ToxicidadTexto", "P12_2_Titulo", "P12_2_Persistencia",
                "P12_2_PersistenciaTexto", "P12_3_Titulo", "P12_3_Potencial", "P12_4_Titulo",
                "P12_4_Movilidad", "P12_5_Resultados", "P12_5_ResultadosTexto", "P12_5_Titulo",
                "P12_6_Precauciones", "P12_6_Titulo", "P12_NoEstablecido", "P12_Titulo",
                "P13_1_Titulo", "P13_1_Info", "P13_1_Metodo", "P13_1_MetodoTexto", "P13_Titulo",
                "P14_1_Propiedades1", "P14_1_Propiedades1Texto", "P14_1_Propiedades2",
                "P14_1_Propiedades2Texto", "P14_1_Titulo", "P14_2_Titulo", "P14_3_Titulo",
                "P14_Titulo", "P15_1_Anexo14", "P15_1_Anexo14Texto", "P15_1_Anexo17",
                "P15_1_Anexo17Texto", "P15_1_Reglamentacion", "P15_1_ReglamentacionTexto",
                "P15_1_Titulo", "P15_2_Componentes", "P15_2_ComponentesTexto", "P15_2_Evaluacion",
                "P15_2_EvaluacionTexto", "P15_2_Titulo", "P15_Titulo", "P16_Info", "P16_Titulo",
                "P2_Elementos", "P2_ElementosTexto", "P2_Titulo", "P2_Otros", "P2_OtrosTexto",
                "P2_Clasificacion", "P2_ClasificacionTexto", "P3_Descripcion", "P3_Titulo",
                "P3_Ingredientes", "P4_1_Ingestion", "P4_1_IngestionTexto", "P4_1_Inhalacion",
                "P4_1_InhalacionTexto", "P4_1_Ojos", "P4_1_OjosTexto", "P4_1_Piel",
                "P4_1_PielTexto", "P4_1_Texto", "P4_1_Titulo", "P4_2_Titulo", "P4_2_Sintomas",
                "P4_3_Titulo", "P4_3_Info", "P4_3_InfoTexto", "P4_Titulo", "P5_1_Medios",
                "P5_1_Titulo", "P5_2_Productos", "P5_2_Titulo", "P5_3_Texto", "P5_3_Titulo",
                "P5_Titulo", "P6_1_NoPersonal", "P6_1_NoPersonalTexto", "P6_1_Personal",
                "P6_1_PersonalTexto", "P6_1_Titulo", "P6_2_Precauciones", "P6_2_PrecaucionesTexto",
                "P6_2_Titulo", "P6_3_Texto", "P6_3_Titulo", "P6_4_Texto", "P6_4_Titulo",
                "P6_Titulo", "P7_1_Manipulacion", "P7_1_ManipulacionTexto", "P7_1_Medidas",
                "P7_1_MedidasTexto", "P7_1_Titulo", "P7_2_Almacenar", "P7_2_AlmacenarTexto",
                "P7_2_Lejos", "P7_2_LejosTexto", "P7_2_Titulo", "P7_3_Titulo", "P7_3_Usos",
                "P7_3_UsosTexto", "P7_Titulo", "P8_1_Limite", "P8_1_LimiteTexto", "P8_1_Titulo",
                "P8_2_Manos", "P8_2_ManosTexto", "P8_2_Ojos", "P8_2_OjosTexto", "P8_2_Otras",
                "P8_2_OtrasTexto", "P8_2_Personal", "P8_2_PersonalTexto", "P8_2_Titulo",
                "P8_2_Vias", "P8_2_ViasTexto", "P8_Titulo", "P9_1_Propiedades",
                "P9_1_PropiedadesTexto1", "P9_1_PropiedadesTexto2", "P9_1_Titulo",
                "P9_2_Propiedades", "P9_2_PropiedadesTexto", "P9_2_Titulo", "P9_Titulo", "Pagina",
                "Pie1", "Pie2", "Planta1", "Planta7y8", "Reemplaza", "S1_CAS", "S1_Clasificacion",
                "S1_NEC", "S1_NombreComponente", "S1_Pie", "S2_ListaH", "S2_ListaR",
                "S3_ListadoExcepcion", "S3_SustanciaIncluidaAnexo14", "S3_SustanciaIncluidaAnexo17",
                "TituloInforme", "Version", "y", "PathEscenario1", "PathEscenario2",
                "PathEscenario3", "PathEscenario4", "PathEscenario5");
            // crPeligrosos is given every S1_ name and no others.
            DeclareSubreport("crPeligrosos", "S1_CAS", "S1_Clasificacion", "S1_NEC",
                "S1_NombreComponente", "S1_Pie");
            // crAnexoXIV receives all three S3_ names, the Anexo17 text included, not only those
            // that mention annex XIV.
            DeclareSubreport("crAnexoXIV", "S3_ListadoExcepcion", "S3_SustanciaIncluidaAnexo14",
                "S3_SustanciaIncluidaAnexo17");
            // Gets the same three S3_ names as crAnexoXIV, so both annex subreports share one set
            // of texts.
            DeclareSubreport("crAnexoXVII", "S3_ListadoExcepcion", "S3_SustanciaIncluidaAnexo14",
                "S3_SustanciaIncluidaAnexo17");
            // crNormas takes the two S2_ list names.
            DeclareSubreport("crNormas", "S2_ListaH", "S2_ListaR");
		}

        public override string ResourceName
        {
            get { return "crHojaSeguridad.rpt"; }
            // The empty setters ignore assignments, so these overrides always return the constants
            // shown.
            set { }
        }
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            // This is the namespace FENREVIA.DT.Informes.Reports followed by ResourceName;
            // changing either of them without this string leaves the two out of step.
            get { return "FENREVIA.DT.Informes.Reports.crHojaSeguridad.rpt"; }
            set { }
        }
    }
}
