// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): the collections a report
// hands out (its sections, its declared parameters and its subreports). There is no .rpt layout:
// a report's parameters and subreports are the ones its class declares.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>
    /// A section of the layout. The stand-in keeps no layout, so a section only has its name.
    /// </summary>
    public class Section
    {
        internal Section(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Sections
    {
        /// <summary>
        /// Any index from 0 gives a section named after its number, since there is no layout to
        /// look it up in.
        /// </summary>
        public Section this[int index]
        {
            get
            {
                if (index < 0)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return new Section("Section" + (index + 1));
            }
        }
    }

    public class ReportDefinition
    {
        public Sections Sections { get; } = new Sections();
    }

    public class ParameterFieldDefinition : IParameterField
    {
        internal ParameterFieldDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public object Value { get; internal set; }

        public bool HasValue { get; internal set; }
    }

    /// <summary>
    /// The report's declared parameters, in the order declared.
    /// </summary>
    public class ParameterFieldDefinitions : IEnumerable<ParameterFieldDefinition>
    {
        private readonly List<ParameterFieldDefinition> _parametros = new List<ParameterFieldDefinition>();

        public int Count => _parametros.Count;

        public ParameterFieldDefinition this[int index] => _parametros[index];

        /// <summary>
        /// Throws ArgumentException for a name the report does not declare.
        /// </summary>
        public ParameterFieldDefinition this[string name]
        {
            get
            {
                ParameterFieldDefinition p = _parametros.FirstOrDefault(x => x.Name == name);
                if (p == null)
                    throw new ArgumentException("The report declares no parameter named '" + name + "'.", nameof(name));
                return p;
            }
        }

        internal void Add(string name)
        {
            if (_parametros.Any(x => x.Name == name))
                throw new ArgumentException("Parameter '" + name + "' is declared twice.", nameof(name));
            _parametros.Add(new ParameterFieldDefinition(name));
        }

        public IEnumerator<ParameterFieldDefinition> GetEnumerator() => _parametros.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DataDefinition
    {
        public ParameterFieldDefinitions ParameterFields { get; } = new ParameterFieldDefinitions();
    }

    /// <summary>
    /// The report's declared subreports, in the order declared.
    /// </summary>
    public class Subreports : IEnumerable<ReportDocument>
    {
        private readonly List<ReportDocument> _subinformes = new List<ReportDocument>();

        public int Count => _subinformes.Count;

        public ReportDocument this[int index] => _subinformes[index];

        /// <summary>
        /// Throws ArgumentException for a name the report does not declare.
        /// </summary>
        public ReportDocument this[string name]
        {
            get
            {
                ReportDocument s = _subinformes.FirstOrDefault(x => x.Name == name);
                if (s == null)
                    throw new ArgumentException("The report declares no subreport named '" + name + "'.", nameof(name));
                return s;
            }
        }

        internal void Add(ReportDocument subinforme)
        {
            _subinformes.Add(subinforme);
        }

        public IEnumerator<ReportDocument> GetEnumerator() => _subinformes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
