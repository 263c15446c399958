/*
 * Typed Crystal Reports class for the fiber technical sheet rendered by
 * FichaTecnicaFibraReportProvider. It fixes the embedded .rpt that the base ReportClass loads,
 * declares 27 parameter names in the constructor, and exposes nine sections and the 27 parameter
 * fields by position. The provider sets values by name from localized texts, so each text key it
 * supplies has to be one of these names; that path does not use the positional accessors here.
 */
using System.ComponentModel;


namespace FENREVIA.DT.Informes.Reports
{
    public class crFichaTecnicaFibra : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
        public crFichaTecnicaFibra()
		{
            // The names follow the same order as the ParameterFields indexes used below, from
            // TituloInforme at 0 to FechaRevision at 26, so adding or reordering a parameter means
            // changing both places.
            DeclareParameters("TituloInforme", "NombreComercial", "Material", "Propiedades", "Valores",
                "Unidades", "MetodoNorma", "MaterialUsoRecomendado", "SolidezLuz", "EscalaAzules1_8",
                "TemperaturaMaxima", "Planta1", "Planta7y8", "PigmentConcentration", "PuntoFusion",
                "DensidadAparente", "DispersionColor", "ParametrosColor", "ProductConditioning",
                "Packaging", "PackagingText", "FinalProduct", "PorcentajeRecomendado",
                "DescripcionProductoAcabado", "Intensity", "Version", "FechaRevision");
		}

        /// <summary>
        /// The empty setter discards assignments, so the resource name stays fixed.
        /// </summary>
        public override string ResourceName
        {
            get { return "crFichaTecnicaFibra.rpt"; }
            set { }
        }
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// This is the namespace followed by ResourceName, and it has to match the manifest name of
        /// the embedded crFichaTecnicaFibra.rpt.
        /// </summary>
        public override string FullResourceName
        {
            get { return "FENREVIA.DT.Informes.Reports.crFichaTecnicaFibra.rpt"; }
            set { }
        }

        /// <summary>
        /// Each section accessor reads ReportDefinition.Sections by index, so these names stay
        /// correct only while the .rpt keeps its sections in this order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section1
        {
            get
            {
                return this.ReportDefinition.Sections[0];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section2
        {
            get
            {
                return this.ReportDefinition.Sections[1];
            }
        }

        /// <summary>
        /// Detail sections sit at positions 2 to 6, between Section2 at 1 and Section4 at 7.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection2
        {
            get
            {
                return this.ReportDefinition.Sections[2];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection6
        {
            get
            {
                return this.ReportDefinition.Sections[3];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection7
        {
            get
            {
                return this.ReportDefinition.Sections[4];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection8
        {
            get
            {
                return this.ReportDefinition.Sections[5];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection9
        {
            get
            {
                return this.ReportDefinition.Sections[6];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section4
        {
            get
            {
                return this.ReportDefinition.Sections[7];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                return this.ReportDefinition.Sections[8];
            }
        }

        /// <summary>
        /// Like every accessor in this class, this one is hidden from the designer and from its
        /// serialization; it reads DataDefinition.ParameterFields at position 0, matching the first
        /// name declared in the constructor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_TituloInforme
        {
            get
            {
                return this.DataDefinition.ParameterFields[0];
            }
        }

        /// <summary>
        /// Position 1, the second declared name; the provider reaches this parameter by name, not
        /// through this accessor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_NombreComercial
        {
            get
            {
                return this.DataDefinition.ParameterFields[1];
            }
        }

        /// <summary>
        /// Position 2; the provider fills it only when the localized texts contain a key named
        /// Material.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Material
        {
            get
            {
                return this.DataDefinition.ParameterFields[2];
            }
        }

        /// <summary>
        /// Position 3 of 27, in constructor order; if the .rpt were reordered, this would return a
        /// different field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Propiedades
        {
            get
            {
                return this.DataDefinition.ParameterFields[3];
            }
        }

        /// <summary>
        /// Position 4; since lookup is by index, renaming Valores in the .rpt leaves this getter
        /// returning the same slot under an old name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Valores
        {
            get
            {
                return this.DataDefinition.ParameterFields[4];
            }
        }

        /// <summary>
        /// Position 5; ParameterFields is zero-based, so this is the sixth declared parameter,
        /// Unidades.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Unidades
        {
            get
            {
                return this.DataDefinition.ParameterFields[5];
            }
        }

        /// <summary>
        /// Position 6; the getter reads the live DataDefinition on every call and does not cache
        /// the field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_MetodoNorma
        {
            get
            {
                return this.DataDefinition.ParameterFields[6];
            }
        }

        /// <summary>
        /// Position 7, matching MaterialUsoRecomendado as the eighth declared name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_MaterialUsoRecomendado
        {
            get
            {
                return this.DataDefinition.ParameterFields[7];
            }
        }

        /// <summary>
        /// Position 8; in the provider, its value comes from the localized text whose key is
        /// SolidezLuz, when present.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_SolidezLuz
        {
            get
            {
                return this.DataDefinition.ParameterFields[8];
            }
        }

        /// <summary>
        /// Position 9; the name EscalaAzules1_8 is used as it stands, both as the property suffix
        /// and as the declared name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_EscalaAzules1_8
        {
            get
            {
                return this.DataDefinition.ParameterFields[9];
            }
        }

        /// <summary>
        /// Position 10, the first two-digit index; TemperaturaMaxima also follows EscalaAzules1_8
        /// in the declaration list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_TemperaturaMaxima
        {
            get
            {
                return this.DataDefinition.ParameterFields[10];
            }
        }

        /// <summary>
        /// Position 11; Planta1 and Planta7y8 are adjacent both in the declaration list and in
        /// index order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Planta1
        {
            get
            {
                return this.DataDefinition.ParameterFields[11];
            }
        }

        /// <summary>
        /// Position 12, Planta7y8, the thirteenth declared name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Planta7y8
        {
            get
            {
                return this.DataDefinition.ParameterFields[12];
            }
        }
        /// <summary>
        /// Position 13; PigmentConcentration holds the same slot in the constructor list, so the
        /// two stay in step.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_PigmentConcentration
        {
            get
            {
                return this.DataDefinition.ParameterFields[13];
            }
        }
        /// <summary>
        /// Position 14, PuntoFusion, fifteenth in declaration order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_PuntoFusion
        {
            get
            {
                return this.DataDefinition.ParameterFields[14];
            }
        }
        /// <summary>
        /// Position 15; DensidadAparente starts the constructor's fourth line of names and keeps
        /// its order here.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_DensidadAparente
        {
            get
            {
                return this.DataDefinition.ParameterFields[15];
            }
        }
        /// <summary>
        /// Position 16, DispersionColor, directly before ParametrosColor in both lists.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_DispersionColor
        {
            get
            {
                return this.DataDefinition.ParameterFields[16];
            }
        }
        /// <summary>
        /// Position 17; a text key ParametrosColor set by the provider lands in this field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_ParametrosColor
        {
            get
            {
                return this.DataDefinition.ParameterFields[17];
            }
        }
        /// <summary>
        /// Position 18, ProductConditioning, the nineteenth declared name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_ProductConditioning
        {
            get
            {
                return this.DataDefinition.ParameterFields[18];
            }
        }
        /// <summary>
        /// Position 19; Packaging and PackagingText are distinct parameters at consecutive
        /// positions, and a prefix match does not join them.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Packaging
        {
            get
            {
                return this.DataDefinition.ParameterFields[19];
            }
        }
        /// <summary>
        /// Position 20, PackagingText; the provider sets it by exact name, so only a key spelled
        /// exactly like this reaches it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_PackagingText
        {
            get
            {
                return this.DataDefinition.ParameterFields[20];
            }
        }
        /// <summary>
        /// Position 21, FinalProduct, the twenty-second declared name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_FinalProduct
        {
            get
            {
                return this.DataDefinition.ParameterFields[21];
            }
        }
        /// <summary>
        /// Position 22; PorcentajeRecomendado receives whatever value the matching text supplies,
        /// unchanged by this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_PorcentajeRecomendado
        {
            get
            {
                return this.DataDefinition.ParameterFields[22];
            }
        }
        /// <summary>
        /// Position 23, DescripcionProductoAcabado, the twenty-fourth declared name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_DescripcionProductoAcabado
        {
            get
            {
                return this.DataDefinition.ParameterFields[23];
            }
        }
        /// <summary>
        /// Position 24, Intensity, third from the end of the declaration list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Intensity
        {
            get
            {
                return this.DataDefinition.ParameterFields[24];
            }
        }
        /// <summary>
        /// Position 25; Version is declared second to last, just before FechaRevision.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Version
        {
            get
            {
                return this.DataDefinition.ParameterFields[25];
            }
        }
        /// <summary>
        /// Position 26, the last of the 27 fields, matching FechaRevision as the final name passed
        /// to DeclareParameters.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_FechaRevision
        {
            get
            {
                return this.DataDefinition.ParameterFields[26];
            }
        }
    }
}
