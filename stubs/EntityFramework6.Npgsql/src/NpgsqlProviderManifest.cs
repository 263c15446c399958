// Stand-in for EntityFramework6.Npgsql (not served here): the provider manifest of the small EF6 provider over Npgsql.
// It reads the store types from the embedded NpgsqlProviderManifest.xml and maps them to and from EDM types.
using System;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Text;
using System.Xml;

namespace Npgsql
{
    public class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public NpgsqlProviderManifest(string manifestToken)
            : base(XmlReader.Create(typeof(NpgsqlProviderManifest).Assembly.GetManifestResourceStream("Npgsql.NpgsqlProviderManifest.xml")))
        {
            Token = manifestToken;
        }

        public string Token { get; private set; }

        /// <summary>
        /// Throws for every information type, unlike EntityFramework6.Npgsql, which returns the
        /// store schema definition and mapping read from its embedded resources.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new ProviderIncompatibleException("The Npgsql stand-in gives no store schema information (" + informationType + ").");
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var nombre = storeType.EdmType.Name.ToLowerInvariant();
            var edm = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            Facet facet;
            switch (edm.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.String:
                    var fija = nombre == "bpchar";
                    if (nombre != "text" && storeType.Facets.TryGetValue("MaxLength", false, out facet) && facet.Value is int)
                    {
                        return TypeUsage.CreateStringTypeUsage(edm, true, fija, (int)facet.Value);
                    }
                    return TypeUsage.CreateStringTypeUsage(edm, true, fija);
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(edm, false);
                case PrimitiveTypeKind.Decimal:
                    Facet escala;
                    if (storeType.Facets.TryGetValue("Precision", false, out facet) && facet.Value is byte
                        && storeType.Facets.TryGetValue("Scale", false, out escala) && escala.Value is byte)
                    {
                        return TypeUsage.CreateDecimalTypeUsage(edm, (byte)facet.Value, (byte)escala.Value);
                    }
                    return TypeUsage.CreateDecimalTypeUsage(edm);
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(edm, null);
                case PrimitiveTypeKind.DateTimeOffset:
                    return TypeUsage.CreateDateTimeOffsetTypeUsage(edm, null);
                case PrimitiveTypeKind.Time:
                    return TypeUsage.CreateTimeTypeUsage(edm, null);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var tipo = edmType.EdmType as PrimitiveType;
            if (tipo == null)
            {
                throw new ArgumentException("Not a primitive type: " + edmType);
            }
            var nombre = NombreTipoAlmacen(tipo.PrimitiveTypeKind);
            var almacen = StoreTypeNameToStorePrimitiveType[nombre];
            Facet facet;
            switch (tipo.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.String:
                    // A bounded string always becomes varchar with fixedLength false, because the
                    // FixedLength facet is never read. EntityFramework6.Npgsql gives bpchar for a
                    // fixed-length string.
                    if (edmType.Facets.TryGetValue("MaxLength", false, out facet) && facet.Value is int && !facet.IsUnbounded)
                    {
                        return TypeUsage.CreateStringTypeUsage(almacen, true, false, (int)facet.Value);
                    }
                    return TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["text"], true, false);
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(almacen, false);
                case PrimitiveTypeKind.Decimal:
                    Facet escala;
                    if (edmType.Facets.TryGetValue("Precision", false, out facet) && facet.Value is byte
                        && edmType.Facets.TryGetValue("Scale", false, out escala) && escala.Value is byte)
                    {
                        return TypeUsage.CreateDecimalTypeUsage(almacen, (byte)facet.Value, (byte)escala.Value);
                    }
                    return TypeUsage.CreateDecimalTypeUsage(almacen);
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(almacen, null);
                case PrimitiveTypeKind.DateTimeOffset:
                    return TypeUsage.CreateDateTimeOffsetTypeUsage(almacen, null);
                case PrimitiveTypeKind.Time:
                    return TypeUsage.CreateTimeTypeUsage(almacen, null);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(almacen);
            }
        }

        /// <summary>
        /// LIKE patterns built by EF from Contains/StartsWith/EndsWith escape with a backslash.
        /// </summary>
        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            escapeCharacter = '\\';
            return true;
        }

        public override string EscapeLikeArgument(string argument)
        {
            var sb = new StringBuilder();
            foreach (var c in argument)
            {
                if (c == '\\' || c == '%' || c == '_')
                {
                    sb.Append('\\');
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public override bool SupportsInExpression()
        {
            return true;
        }

        /// <summary>
        /// The store type written in SQL (casts, NULLs) for an EDM primitive kind.
        /// </summary>
        internal static string NombreTipoAlmacen(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: return "bool";
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return "int2";
                case PrimitiveTypeKind.Int32: return "int4";
                case PrimitiveTypeKind.Int64: return "int8";
                case PrimitiveTypeKind.Single: return "float4";
                case PrimitiveTypeKind.Double: return "float8";
                case PrimitiveTypeKind.Decimal: return "numeric";
                case PrimitiveTypeKind.String: return "varchar";
                case PrimitiveTypeKind.DateTime: return "timestamp";
                case PrimitiveTypeKind.DateTimeOffset: return "timestamptz";
                case PrimitiveTypeKind.Time: return "interval";
                case PrimitiveTypeKind.Binary: return "bytea";
                case PrimitiveTypeKind.Guid: return "uuid";
                default: throw new NotSupportedException("The Npgsql stand-in has no store type for " + kind);
            }
        }
    }
}
