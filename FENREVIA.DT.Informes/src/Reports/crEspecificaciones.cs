/*
 * Typed Crystal Reports class for the specifications report used by
 * EspecificacionesReportProvider: it names the embedded .rpt that the base ReportClass loads and
 * exposes the report's five sections by position.
 */
using System.ComponentModel;


namespace FENREVIA.DT.Informes.Reports
{
    public class crEspecificaciones : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
        public crEspecificaciones()
		{
		}

        /// <summary>
        /// The setters are empty, so assigning these properties has no effect and the base class
        /// always sees the fixed names.
        /// </summary>
        public override string ResourceName
        {
            get { return "crEspecificaciones.rpt"; }
            set { }
        }
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            // This is the namespace followed by ResourceName, and it has to equal the manifest
            // name of the embedded report file.
            get { return "FENREVIA.DT.Informes.Reports.crEspecificaciones.rpt"; }
            set { }
        }

        /// <summary>
        /// Hidden from the designer's property grid and from designer serialization; each getter
        /// indexes ReportDefinition.Sections, so reordering the sections in the .rpt changes which
        /// section it returns.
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
        public CrystalDecisions.CrystalReports.Engine.Section Section4
        {
            get
            {
                return this.ReportDefinition.Sections[3];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                return this.ReportDefinition.Sections[4];
            }
        }
    }
}
