// Stand-in for EntityFramework6.Npgsql (not served here): the DbProviderServices of a small EF6 provider over
// Npgsql 4.1. Registered in config as <provider invariantName="Npgsql" type="Npgsql.NpgsqlServices, EntityFramework6.Npgsql"/>
// next to a DbProviderFactories entry for Npgsql. It gives the manifest and turns EF's command trees into PostgreSQL SQL.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using NpgsqlTypes;

namespace Npgsql
{
    public sealed class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        /// <summary>
        /// Always gives the token "15" without opening or reading the connection, unlike
        /// EntityFramework6.Npgsql, which returns the server version that the connection reports.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var generador = new SqlGenerator();
            var texto = generador.Generar(commandTree);
            var parametros = new List<NpgsqlParameter>(generador.Parametros);
            var funcion = commandTree as DbFunctionCommandTree;
            foreach (var p in commandTree.Parameters)
            {
                var parametro = CrearParametro(p.Key, p.Value, null);
                if (funcion != null)
                {
                    var mode = funcion.EdmFunction.Parameters[p.Key].Mode;
                    parametro.Direction = mode == ParameterMode.Out ? ParameterDirection.Output
                        : mode == ParameterMode.InOut ? ParameterDirection.InputOutput : ParameterDirection.Input;
                }
                parametros.Add(parametro);
            }
            return new NpgsqlCommandDefinition(texto, parametros);
        }

        /// <summary>
        /// A parameter typed from its EDM (or store) type, so that NULLs are typed too.
        /// </summary>
        internal static NpgsqlParameter CrearParametro(string nombre, TypeUsage tipo, object valor)
        {
            var parametro = new NpgsqlParameter(nombre, TipoNpgsql(tipo));
            parametro.Value = valor ?? DBNull.Value;
            return parametro;
        }

        internal static NpgsqlDbType TipoNpgsql(TypeUsage tipo)
        {
            var primitivo = tipo.EdmType as PrimitiveType;
            switch (primitivo == null ? PrimitiveTypeKind.String : primitivo.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return NpgsqlDbType.Boolean;
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return NpgsqlDbType.Smallint;
                case PrimitiveTypeKind.Int32: return NpgsqlDbType.Integer;
                case PrimitiveTypeKind.Int64: return NpgsqlDbType.Bigint;
                case PrimitiveTypeKind.Single: return NpgsqlDbType.Real;
                case PrimitiveTypeKind.Double: return NpgsqlDbType.Double;
                case PrimitiveTypeKind.Decimal: return NpgsqlDbType.Numeric;
                case PrimitiveTypeKind.DateTime: return NpgsqlDbType.Timestamp;
                case PrimitiveTypeKind.DateTimeOffset: return NpgsqlDbType.TimestampTz;
                case PrimitiveTypeKind.Time: return NpgsqlDbType.Interval;
                case PrimitiveTypeKind.Binary: return NpgsqlDbType.Bytea;
                case PrimitiveTypeKind.Guid: return NpgsqlDbType.Uuid;
                default: return NpgsqlDbType.Varchar;
            }
        }
    }

    /// <summary>
    /// Builds a fresh NpgsqlCommand with the generated text and copies of the parameters each time EF asks.
    /// </summary>
    internal sealed class NpgsqlCommandDefinition : DbCommandDefinition
    {
        private readonly string _texto;
        private readonly List<NpgsqlParameter> _parametros;

        public NpgsqlCommandDefinition(string texto, List<NpgsqlParameter> parametros)
        {
            _texto = texto;
            _parametros = parametros;
        }

        public override DbCommand CreateCommand()
        {
            var comando = new NpgsqlCommand(_texto);
            foreach (var p in _parametros)
            {
                comando.Parameters.Add(new NpgsqlParameter(p.ParameterName, p.NpgsqlDbType) { Value = p.Value, Direction = p.Direction });
            }
            return comando;
        }
    }
}
