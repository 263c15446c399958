// Stand-in for EntityFramework6.Npgsql (not served here): PostgreSQL SQL from EF6's command trees.
// Queries: every relational node becomes one SELECT (FROM, WHERE, GROUP BY, ORDER BY, LIMIT/OFFSET, DISTINCT), and a node
// is folded into the SELECT below it when SQL allows it, else that SELECT becomes a derived table. Rows are flattened
// into columns named after their paths; joins keep their aliases; APPLY is LATERAL. Inserts return store-generated
// columns with RETURNING; stored procedures are functions called as SELECT * FROM schema.fn(@p...).
// Text matching (LIKE from Contains/StartsWith/EndsWith) is ILIKE, and NULLs sort first, as on SQL Server.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Npgsql
{
    internal sealed class SqlGenerator
    {
        /// <summary>Where the columns of a row in scope are: one alias, or the parts of a join.</summary>
        private abstract class Ambito
        {
        }

        private sealed class AmbitoTabla : Ambito
        {
            public string Alias;
            public Dictionary<string, string> Columnas;
        }

        private sealed class AmbitoUnion : Ambito
        {
            public Dictionary<string, Ambito> Partes = new Dictionary<string, Ambito>();
        }

        /// <summary>One SELECT being built.</summary>
        private sealed class Consulta
        {
            public string From;
            public bool TieneJoins;
            public Ambito Fila;
            public TypeUsage Elemento;
            public List<KeyValuePair<string, string>> Select;
            public bool Distinct;
            public List<string> Where = new List<string>();
            public List<string> GroupBy;
            public List<string> OrderBy = new List<string>();
            public string Limit;
            public string Offset;

            public bool SinProyeccion
            {
                get { return Select == null && !Distinct && GroupBy == null && Limit == null && Offset == null; }
            }

            public bool SoloFrom
            {
                get { return SinProyeccion && Where.Count == 0 && OrderBy.Count == 0; }
            }
        }

        public readonly List<NpgsqlParameter> Parametros = new List<NpgsqlParameter>();
        private readonly Dictionary<string, Stack<Ambito>> _variables = new Dictionary<string, Stack<Ambito>>();
        private bool _constantesComoParametros;
        private int _alias;

        public string Generar(DbCommandTree arbol)
        {
            var consulta = arbol as DbQueryCommandTree;
            if (consulta != null)
            {
                return Render(Compilar(consulta.Query));
            }
            _constantesComoParametros = true;
            var insercion = arbol as DbInsertCommandTree;
            if (insercion != null)
            {
                return Insertar(insercion);
            }
            var modificacion = arbol as DbUpdateCommandTree;
            if (modificacion != null)
            {
                return Modificar(modificacion);
            }
            var borrado = arbol as DbDeleteCommandTree;
            if (borrado != null)
            {
                var tabla = Vincular(borrado.Target);
                var sql = "DELETE FROM " + tabla + " WHERE " + Escalar(borrado.Predicate);
                Desvincular(borrado.Target.VariableName);
                return sql;
            }
            var funcion = arbol as DbFunctionCommandTree;
            if (funcion != null)
            {
                return Funcion(funcion.EdmFunction);
            }
            throw new NotSupportedException("Command tree not supported by the Npgsql stand-in: " + arbol.GetType().Name);
        }

        #region Modification commands

        private string Vincular(DbExpressionBinding objetivo)
        {
            var set = ((DbScanExpression)objetivo.Expression).Target;
            var columnas = set.ElementType.Members.OfType<EdmProperty>().ToDictionary(p => p.Name, p => p.Name);
            Enlazar(objetivo.VariableName, new AmbitoTabla { Alias = null, Columnas = columnas });
            return Tabla(set);
        }

        private string Insertar(DbInsertCommandTree arbol)
        {
            var sql = new StringBuilder("INSERT INTO ").Append(Vincular(arbol.Target));
            if (arbol.SetClauses.Count == 0)
            {
                sql.Append(" DEFAULT VALUES");
            }
            else
            {
                var clausulas = arbol.SetClauses.Cast<DbSetClause>().ToList();
                sql.Append(" (").Append(string.Join(", ", clausulas.Select(c => Q(((DbPropertyExpression)c.Property).Property.Name))));
                sql.Append(") VALUES (").Append(string.Join(", ", clausulas.Select(c => Escalar(c.Value)))).Append(")");
            }
            Retorno(sql, arbol.Returning);
            Desvincular(arbol.Target.VariableName);
            return sql.ToString();
        }

        private string Modificar(DbUpdateCommandTree arbol)
        {
            var sql = new StringBuilder("UPDATE ").Append(Vincular(arbol.Target)).Append(" SET ");
            var clausulas = arbol.SetClauses.Cast<DbSetClause>().ToList();
            if (clausulas.Count == 0)
            {
                // Nothing to set (a relationship change): a no-op assignment still counts the row.
                var primera = Q(((DbScanExpression)arbol.Target.Expression).Target.ElementType.KeyMembers[0].Name);
                sql.Append(primera).Append(" = ").Append(primera);
            }
            else
            {
                sql.Append(string.Join(", ", clausulas.Select(c => Q(((DbPropertyExpression)c.Property).Property.Name) + " = " + Escalar(c.Value))));
            }
            sql.Append(" WHERE ").Append(Escalar(arbol.Predicate));
            Retorno(sql, arbol.Returning);
            Desvincular(arbol.Target.VariableName);
            return sql.ToString();
        }

        /// <summary>EF reads the returned columns by their store names.</summary>
        private void Retorno(StringBuilder sql, DbExpression retorno)
        {
            if (retorno != null)
            {
                var columnas = new List<KeyValuePair<string, string>>();
                Aplanar(retorno, "", columnas);
                sql.Append(" RETURNING ").Append(string.Join(", ", columnas.Select(c => c.Value + " AS " + Q(c.Key))));
            }
        }

        /// <summary>Out parameters are not passed: Npgsql fills them from the result column of the same name.</summary>
        private static string Funcion(EdmFunction funcion)
        {
            if (!string.IsNullOrEmpty(funcion.CommandTextAttribute))
            {
                return funcion.CommandTextAttribute;
            }
            var argumentos = funcion.Parameters.Where(p => p.Mode != ParameterMode.Out && p.Mode != ParameterMode.ReturnValue).Select(p => "@" + p.Name);
            return "SELECT * FROM " + NombreFuncion(funcion) + "(" + string.Join(", ", argumentos) + ")";
        }

        private static string NombreFuncion(EdmFunction funcion)
        {
            var nombre = Q(string.IsNullOrEmpty(funcion.StoreFunctionNameAttribute) ? funcion.Name : funcion.StoreFunctionNameAttribute);
            return string.IsNullOrEmpty(funcion.Schema) ? nombre : Q(funcion.Schema) + "." + nombre;
        }

        #endregion

        #region Variables and rows

        private void Enlazar(string variable, Ambito ambito)
        {
            Stack<Ambito> pila;
            if (!_variables.TryGetValue(variable, out pila))
            {
                _variables[variable] = pila = new Stack<Ambito>();
            }
            pila.Push(ambito);
        }

        private void Desvincular(string variable)
        {
            _variables[variable].Pop();
        }

        private string NuevoAlias()
        {
            return "t" + (++_alias).ToString(CultureInfo.InvariantCulture);
        }

        internal static string Q(string identificador)
        {
            return "\"" + identificador.Replace("\"", "\"\"") + "\"";
        }

        private static string Tabla(EntitySetBase set)
        {
            var tabla = Q(set.Table ?? set.Name);
            return string.IsNullOrEmpty(set.Schema) ? tabla : Q(set.Schema) + "." + tabla;
        }

        private static string Unir(string prefijo, string nombre)
        {
            return prefijo.Length == 0 ? nombre : prefijo + "." + nombre;
        }

        private static TypeUsage TipoElemento(TypeUsage coleccion)
        {
            return ((CollectionType)coleccion.EdmType).TypeUsage;
        }

        /// <summary>The primitive leaves of a type, in member order, as dotted paths ("" for a primitive).</summary>
        private static IEnumerable<KeyValuePair<string, TypeUsage>> Hojas(TypeUsage tipo, string prefijo)
        {
            var estructural = tipo.EdmType as StructuralType;
            if (estructural == null)
            {
                yield return new KeyValuePair<string, TypeUsage>(prefijo, tipo);
                yield break;
            }
            foreach (var propiedad in estructural.Members.OfType<EdmProperty>())
            {
                foreach (var hoja in Hojas(propiedad.TypeUsage, Unir(prefijo, propiedad.Name)))
                {
                    yield return hoja;
                }
            }
        }

        /// <summary>Column names for a row type's leaves in a derived table: the path, or c{n} when too long or taken.</summary>
        private static List<KeyValuePair<string, string>> Canonicas(TypeUsage elemento)
        {
            var resultado = new List<KeyValuePair<string, string>>();
            var usados = new HashSet<string>();
            foreach (var hoja in Hojas(elemento, ""))
            {
                var nombre = hoja.Key.Length == 0 ? "c" : hoja.Key.Replace('.', '_');
                if (nombre.Length > 60 || !usados.Add(nombre))
                {
                    nombre = "c" + resultado.Count.ToString(CultureInfo.InvariantCulture);
                    usados.Add(nombre);
                }
                resultado.Add(new KeyValuePair<string, string>(hoja.Key, nombre));
            }
            return resultado;
        }

        private static string Columna(Ambito ambito, string ruta)
        {
            var union = ambito as AmbitoUnion;
            if (union != null)
            {
                var punto = ruta.IndexOf('.');
                var parte = punto < 0 ? ruta : ruta.Substring(0, punto);
                return Columna(union.Partes[parte], punto < 0 ? "" : ruta.Substring(punto + 1));
            }
            var tabla = (AmbitoTabla)ambito;
            string columna;
            if (!tabla.Columnas.TryGetValue(ruta, out columna))
            {
                throw new NotSupportedException("The Npgsql stand-in found no column for '" + ruta + "'.");
            }
            return tabla.Alias == null ? Q(columna) : Q(tabla.Alias) + "." + Q(columna);
        }

        /// <summary>A variable or a chain of properties over one: the scope and the rest of the path.</summary>
        private bool Ruta(DbExpression expresion, out Ambito ambito, out string ruta)
        {
            var segmentos = new List<string>();
            while (expresion is DbPropertyExpression)
            {
                var propiedad = (DbPropertyExpression)expresion;
                segmentos.Insert(0, propiedad.Property.Name);
                expresion = propiedad.Instance;
            }
            ambito = null;
            ruta = string.Join(".", segmentos);
            var variable = expresion as DbVariableReferenceExpression;
            Stack<Ambito> pila;
            if (variable == null || !_variables.TryGetValue(variable.VariableName, out pila) || pila.Count == 0)
            {
                return false;
            }
            ambito = pila.Peek();
            return true;
        }

        /// <summary>Flattens a value (row constructor, row variable or scalar) into (path, SQL) columns in type order.</summary>
        private void Aplanar(DbExpression expresion, string prefijo, List<KeyValuePair<string, string>> columnas)
        {
            if (!(expresion.ResultType.EdmType is StructuralType))
            {
                columnas.Add(new KeyValuePair<string, string>(prefijo, Escalar(expresion)));
                return;
            }
            var nueva = expresion as DbNewInstanceExpression;
            if (nueva != null)
            {
                var miembros = ((StructuralType)expresion.ResultType.EdmType).Members.OfType<EdmProperty>().ToList();
                for (var i = 0; i < miembros.Count; i++)
                {
                    Aplanar(nueva.Arguments[i], Unir(prefijo, miembros[i].Name), columnas);
                }
                return;
            }
            Ambito ambito;
            string ruta;
            if (Ruta(expresion, out ambito, out ruta))
            {
                foreach (var hoja in Hojas(expresion.ResultType, ""))
                {
                    columnas.Add(new KeyValuePair<string, string>(Unir(prefijo, hoja.Key), Columna(ambito, Unir(ruta, hoja.Key))));
                }
                return;
            }
            if (expresion is DbNullExpression)
            {
                foreach (var hoja in Hojas(expresion.ResultType, ""))
                {
                    columnas.Add(new KeyValuePair<string, string>(Unir(prefijo, hoja.Key), "CAST(NULL AS " + TipoSql(hoja.Value) + ")"));
                }
                return;
            }
            throw new NotSupportedException("The Npgsql stand-in cannot flatten " + expresion.ExpressionKind);
        }

        #endregion

        #region Relational expressions

        private string Render(Consulta c)
        {
            var sql = new StringBuilder("SELECT ");
            if (c.Distinct)
            {
                sql.Append("DISTINCT ");
            }
            var seleccion = c.Select == null ? null : c.Select.GroupBy(s => s.Key).ToDictionary(g => g.Key, g => g.First().Value);
            sql.Append(string.Join(", ", Canonicas(c.Elemento).Select(col =>
                (seleccion != null ? seleccion[col.Key] : Columna(c.Fila, col.Key)) + " AS " + Q(col.Value))));
            if (c.From != null)
            {
                sql.Append(" FROM ").Append(c.From);
            }
            if (c.Where.Count > 0)
            {
                sql.Append(" WHERE ").Append(string.Join(" AND ", c.Where));
            }
            if (c.GroupBy != null && c.GroupBy.Count > 0)
            {
                sql.Append(" GROUP BY ").Append(string.Join(", ", c.GroupBy));
            }
            if (c.OrderBy.Count > 0)
            {
                sql.Append(" ORDER BY ").Append(string.Join(", ", c.OrderBy));
            }
            if (c.Limit != null)
            {
                sql.Append(" LIMIT ").Append(c.Limit);
            }
            if (c.Offset != null)
            {
                sql.Append(" OFFSET ").Append(c.Offset);
            }
            return sql.ToString();
        }

        private Consulta Envolver(Consulta c)
        {
            return Derivada("(" + Render(c) + ")", c.Elemento);
        }

        private Consulta Derivada(string sql, TypeUsage elemento)
        {
            var alias = NuevoAlias();
            return new Consulta
            {
                From = sql + " AS " + Q(alias),
                Fila = new AmbitoTabla { Alias = alias, Columnas = Canonicas(elemento).ToDictionary(k => k.Key, k => k.Value) },
                Elemento = elemento
            };
        }

        /// <summary>The input of a join or apply: its FROM as it stands when nothing else was added, else a derived table.</summary>
        private Consulta Entrada(DbExpressionBinding entrada)
        {
            var c = Compilar(entrada.Expression);
            return c.SoloFrom ? c : Envolver(c);
        }

        private Consulta Compilar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                {
                    var set = ((DbScanExpression)e).Target;
                    var alias = NuevoAlias();
                    var desde = set.DefiningQuery != null ? "(" + set.DefiningQuery + ")" : Tabla(set);
                    return new Consulta
                    {
                        From = desde + " AS " + Q(alias),
                        Fila = new AmbitoTabla { Alias = alias, Columnas = set.ElementType.Members.OfType<EdmProperty>().ToDictionary(p => p.Name, p => p.Name) },
                        Elemento = TipoElemento(e.ResultType)
                    };
                }
                case DbExpressionKind.Filter:
                {
                    var filtro = (DbFilterExpression)e;
                    var c = Compilar(filtro.Input.Expression);
                    if (!c.SinProyeccion)
                    {
                        c = Envolver(c);
                    }
                    Enlazar(filtro.Input.VariableName, c.Fila);
                    c.Where.Add(Escalar(filtro.Predicate));
                    Desvincular(filtro.Input.VariableName);
                    return c;
                }
                case DbExpressionKind.Project:
                {
                    var proyeccion = (DbProjectExpression)e;
                    var c = Compilar(proyeccion.Input.Expression);
                    if (c.Select != null || c.Distinct || c.GroupBy != null)
                    {
                        c = Envolver(c);
                    }
                    Enlazar(proyeccion.Input.VariableName, c.Fila);
                    c.Select = new List<KeyValuePair<string, string>>();
                    Aplanar(proyeccion.Projection, "", c.Select);
                    Desvincular(proyeccion.Input.VariableName);
                    c.Elemento = TipoElemento(e.ResultType);
                    return c;
                }
                case DbExpressionKind.Sort:
                {
                    var orden = (DbSortExpression)e;
                    var c = Compilar(orden.Input.Expression);
                    if (!c.SinProyeccion)
                    {
                        c = Envolver(c);
                    }
                    Enlazar(orden.Input.VariableName, c.Fila);
                    c.OrderBy = Orden(orden.SortOrder);
                    Desvincular(orden.Input.VariableName);
                    return c;
                }
                case DbExpressionKind.Skip:
                {
                    var salto = (DbSkipExpression)e;
                    var c = Compilar(salto.Input.Expression);
                    if (!c.SinProyeccion)
                    {
                        c = Envolver(c);
                    }
                    Enlazar(salto.Input.VariableName, c.Fila);
                    c.OrderBy = Orden(salto.SortOrder);
                    c.Offset = Escalar(salto.Count);
                    Desvincular(salto.Input.VariableName);
                    return c;
                }
                case DbExpressionKind.Limit:
                {
                    var limite = (DbLimitExpression)e;
                    var c = Compilar(limite.Argument);
                    if (c.Limit != null)
                    {
                        c = Envolver(c);
                    }
                    c.Limit = Escalar(limite.Limit);
                    return c;
                }
                case DbExpressionKind.Distinct:
                {
                    var c = Compilar(((DbDistinctExpression)e).Argument);
                    if (c.Distinct || c.Limit != null || c.Offset != null || c.OrderBy.Count > 0)
                    {
                        c = Envolver(c);
                    }
                    c.Distinct = true;
                    return c;
                }
                case DbExpressionKind.GroupBy:
                    return Agrupar((DbGroupByExpression)e);
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                case DbExpressionKind.FullOuterJoin:
                {
                    var union = (DbJoinExpression)e;
                    var izquierda = Entrada(union.Left);
                    var derecha = Entrada(union.Right);
                    Enlazar(union.Left.VariableName, izquierda.Fila);
                    Enlazar(union.Right.VariableName, derecha.Fila);
                    var tipo = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN "
                        : e.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                    var desde = izquierda.From + tipo + (derecha.TieneJoins ? "(" + derecha.From + ")" : derecha.From) + " ON " + Escalar(union.JoinCondition);
                    Desvincular(union.Left.VariableName);
                    Desvincular(union.Right.VariableName);
                    return Juntar(e, desde, new[] { union.Left.VariableName, union.Right.VariableName }, new[] { izquierda, derecha });
                }
                case DbExpressionKind.CrossJoin:
                {
                    var cruce = (DbCrossJoinExpression)e;
                    var partes = cruce.Inputs.Select(Entrada).ToList();
                    var desde = string.Join(" CROSS JOIN ", partes.Select(p => p.TieneJoins ? "(" + p.From + ")" : p.From));
                    return Juntar(e, desde, cruce.Inputs.Select(i => i.VariableName).ToArray(), partes.ToArray());
                }
                case DbExpressionKind.CrossApply:
                case DbExpressionKind.OuterApply:
                {
                    var aplicar = (DbApplyExpression)e;
                    var izquierda = Entrada(aplicar.Input);
                    Enlazar(aplicar.Input.VariableName, izquierda.Fila);
                    var derecha = Envolver(Compilar(aplicar.Apply.Expression));
                    Desvincular(aplicar.Input.VariableName);
                    var desde = izquierda.From + (e.ExpressionKind == DbExpressionKind.CrossApply
                        ? " CROSS JOIN LATERAL " + derecha.From
                        : " LEFT OUTER JOIN LATERAL " + derecha.From + " ON TRUE");
                    return Juntar(e, desde, new[] { aplicar.Input.VariableName, aplicar.Apply.VariableName }, new[] { izquierda, derecha });
                }
                case DbExpressionKind.UnionAll:
                case DbExpressionKind.Intersect:
                case DbExpressionKind.Except:
                {
                    var binaria = (DbBinaryExpression)e;
                    var operador = e.ExpressionKind == DbExpressionKind.UnionAll ? " UNION ALL " : e.ExpressionKind == DbExpressionKind.Intersect ? " INTERSECT " : " EXCEPT ";
                    var sql = "((" + Render(Compilar(binaria.Left)) + ")" + operador + "(" + Render(Compilar(binaria.Right)) + "))";
                    return Derivada(sql, TipoElemento(e.ResultType));
                }
                case DbExpressionKind.NewInstance:
                {
                    // A collection written out, such as the one-row table EF puts under scalar queries.
                    var elemento = TipoElemento(e.ResultType);
                    var filas = new List<string>();
                    foreach (var argumento in ((DbNewInstanceExpression)e).Arguments)
                    {
                        var columnas = new List<KeyValuePair<string, string>>();
                        Aplanar(argumento, "", columnas);
                        var valores = columnas.ToDictionary(k => k.Key, k => k.Value);
                        filas.Add("SELECT " + string.Join(", ", Canonicas(elemento).Select(k => valores[k.Key] + " AS " + Q(k.Value))));
                    }
                    if (filas.Count == 0)
                    {
                        filas.Add("SELECT " + string.Join(", ", Hojas(elemento, "").Zip(Canonicas(elemento), (h, k) => "CAST(NULL AS " + TipoSql(h.Value) + ") AS " + Q(k.Value))) + " WHERE FALSE");
                    }
                    return Derivada("(" + string.Join(" UNION ALL ", filas) + ")", elemento);
                }
                default:
                    throw new NotSupportedException("Relational expression not supported by the Npgsql stand-in: " + e.ExpressionKind);
            }
        }

        private static Consulta Juntar(DbExpression e, string desde, string[] variables, Consulta[] partes)
        {
            var ambito = new AmbitoUnion();
            for (var i = 0; i < variables.Length; i++)
            {
                ambito.Partes[variables[i]] = partes[i].Fila;
            }
            return new Consulta { From = desde, TieneJoins = true, Fila = ambito, Elemento = TipoElemento(e.ResultType) };
        }

        private Consulta Agrupar(DbGroupByExpression agrupacion)
        {
            var c = Compilar(agrupacion.Input.Expression);
            if (!c.SinProyeccion)
            {
                c = Envolver(c);
            }
            c.OrderBy.Clear();
            Enlazar(agrupacion.Input.VariableName, c.Fila);
            Enlazar(agrupacion.Input.GroupVariableName, c.Fila);
            var elemento = TipoElemento(agrupacion.ResultType);
            var miembros = ((RowType)elemento.EdmType).Properties;
            var seleccion = new List<KeyValuePair<string, string>>();
            var claves = new List<string>();
            for (var i = 0; i < agrupacion.Keys.Count; i++)
            {
                var clave = Constante(agrupacion.Keys[i]) ?? Escalar(agrupacion.Keys[i]);
                claves.Add(clave);
                seleccion.Add(new KeyValuePair<string, string>(miembros[i].Name, clave));
            }
            for (var i = 0; i < agrupacion.Aggregates.Count; i++)
            {
                var agregado = agrupacion.Aggregates[i] as DbFunctionAggregate;
                if (agregado == null)
                {
                    throw new NotSupportedException("Group aggregates are not supported by the Npgsql stand-in.");
                }
                seleccion.Add(new KeyValuePair<string, string>(miembros[agrupacion.Keys.Count + i].Name,
                    Agregado(agregado.Function, agregado.Distinct, Escalar(agregado.Arguments[0]), agregado.ResultType)));
            }
            Desvincular(agrupacion.Input.VariableName);
            Desvincular(agrupacion.Input.GroupVariableName);
            c.GroupBy = claves;
            c.Select = seleccion;
            c.Elemento = elemento;
            return c;
        }

        private static string Agregado(EdmFunction funcion, bool distinto, string argumento, TypeUsage tipo)
        {
            string nombre;
            switch (funcion.Name)
            {
                case "Count":
                case "BigCount": nombre = "COUNT"; break;
                case "Sum": nombre = "SUM"; break;
                case "Avg": nombre = "AVG"; break;
                case "Min": nombre = "MIN"; break;
                case "Max": nombre = "MAX"; break;
                case "StDev": nombre = "STDDEV_SAMP"; break;
                case "StDevP": nombre = "STDDEV_POP"; break;
                case "Var": nombre = "VAR_SAMP"; break;
                case "VarP": nombre = "VAR_POP"; break;
                default: throw new NotSupportedException("Aggregate not supported by the Npgsql stand-in: " + funcion.Name);
            }
            return "CAST(" + nombre + "(" + (distinto ? "DISTINCT " : "") + argumento + ") AS " + TipoSql(tipo) + ")";
        }

        /// <summary>ORDER BY keys; a bare constant would be read as a column number, so it is cast.</summary>
        private List<string> Orden(IList<DbSortClause> claves)
        {
            return claves.Select(k => (Constante(k.Expression) ?? Escalar(k.Expression)) + (k.Ascending ? " ASC NULLS FIRST" : " DESC NULLS LAST")).ToList();
        }

        private string Constante(DbExpression e)
        {
            return e is DbConstantExpression || e is DbNullExpression ? "CAST(" + Escalar(e) + " AS " + TipoSql(e.ResultType) + ")" : null;
        }

        /// <summary>A SELECT over one binding with a predicate, for EXISTS and the quantifiers.</summary>
        private string Existe(DbExpressionBinding entrada, DbExpression predicado)
        {
            var c = Compilar(entrada.Expression);
            if (!c.SinProyeccion)
            {
                c = Envolver(c);
            }
            Enlazar(entrada.VariableName, c.Fila);
            c.Where.Add(Escalar(predicado));
            Desvincular(entrada.VariableName);
            return "EXISTS (" + Render(c) + ")";
        }

        #endregion

        #region Scalar expressions

        private string Escalar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    return Literal(((DbConstantExpression)e).Value, e.ResultType);
                case DbExpressionKind.Null:
                    return "CAST(NULL AS " + TipoSql(e.ResultType) + ")";
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.VariableReference:
                case DbExpressionKind.Property:
                {
                    Ambito ambito;
                    string ruta;
                    if (Ruta(e, out ambito, out ruta))
                    {
                        return Columna(ambito, ruta);
                    }
                    var propiedad = e as DbPropertyExpression;
                    if (propiedad != null && propiedad.Instance.ExpressionKind == DbExpressionKind.Element)
                    {
                        var c = Envolver(Compilar(((DbElementExpression)propiedad.Instance).Argument));
                        return "(SELECT " + Columna(c.Fila, ruta) + " FROM " + c.From + " LIMIT 1)";
                    }
                    throw new NotSupportedException("The Npgsql stand-in cannot resolve " + e.ExpressionKind);
                }
                case DbExpressionKind.Equals: return Binaria(e, " = ");
                case DbExpressionKind.NotEquals: return Binaria(e, " <> ");
                case DbExpressionKind.LessThan: return Binaria(e, " < ");
                case DbExpressionKind.LessThanOrEquals: return Binaria(e, " <= ");
                case DbExpressionKind.GreaterThan: return Binaria(e, " > ");
                case DbExpressionKind.GreaterThanOrEquals: return Binaria(e, " >= ");
                case DbExpressionKind.And: return Binaria(e, " AND ");
                case DbExpressionKind.Or: return Binaria(e, " OR ");
                case DbExpressionKind.Not: return "(NOT " + Escalar(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull:
                {
                    var argumento = ((DbIsNullExpression)e).Argument;
                    if (argumento.ResultType.EdmType is StructuralType)
                    {
                        var columnas = new List<KeyValuePair<string, string>>();
                        Aplanar(argumento, "", columnas);
                        return "(" + string.Join(" AND ", columnas.Select(c => c.Value + " IS NULL")) + ")";
                    }
                    return "(" + Escalar(argumento) + " IS NULL)";
                }
                case DbExpressionKind.Plus: return Aritmetica(e, " + ");
                case DbExpressionKind.Minus: return Aritmetica(e, " - ");
                case DbExpressionKind.Multiply: return Aritmetica(e, " * ");
                case DbExpressionKind.Divide: return Aritmetica(e, " / ");
                case DbExpressionKind.Modulo: return Aritmetica(e, " % ");
                case DbExpressionKind.UnaryMinus: return "(-" + Escalar(((DbArithmeticExpression)e).Arguments[0]) + ")";
                case DbExpressionKind.Case:
                {
                    var caso = (DbCaseExpression)e;
                    var sql = new StringBuilder("CASE");
                    for (var i = 0; i < caso.When.Count; i++)
                    {
                        sql.Append(" WHEN ").Append(Escalar(caso.When[i])).Append(" THEN ").Append(Escalar(caso.Then[i]));
                    }
                    sql.Append(" ELSE ").Append(Escalar(caso.Else)).Append(" END");
                    return sql.ToString();
                }
                case DbExpressionKind.Cast:
                    return "CAST(" + Escalar(((DbCastExpression)e).Argument) + " AS " + TipoSql(e.ResultType) + ")";
                case DbExpressionKind.Like:
                {
                    var like = (DbLikeExpression)e;
                    var escape = like.Escape.ExpressionKind == DbExpressionKind.Null ? "" : " ESCAPE " + Escalar(like.Escape);
                    // ILIKE matches case-insensitively. EntityFramework6.Npgsql renders a LIKE
                    // expression as plain LIKE, which in PostgreSQL is case-sensitive, so the same
                    // pattern can match more rows here.
                    return "(" + Escalar(like.Argument) + " ILIKE " + Escalar(like.Pattern) + escape + ")";
                }
                case DbExpressionKind.Function:
                    return LlamadaFuncion((DbFunctionExpression)e);
                case DbExpressionKind.IsEmpty:
                    return "(NOT EXISTS (" + Render(Compilar(((DbIsEmptyExpression)e).Argument)) + "))";
                case DbExpressionKind.In:
                {
                    var en = (DbInExpression)e;
                    return en.List.Count == 0 ? "FALSE" : "(" + Escalar(en.Item) + " IN (" + string.Join(", ", en.List.Select(Escalar)) + "))";
                }
                case DbExpressionKind.Any:
                {
                    var cuantificador = (DbQuantifierExpression)e;
                    return Existe(cuantificador.Input, cuantificador.Predicate);
                }
                case DbExpressionKind.All:
                {
                    var cuantificador = (DbQuantifierExpression)e;
                    return "(NOT " + Existe(cuantificador.Input, cuantificador.Predicate.Not()) + ")";
                }
                case DbExpressionKind.Element:
                    return "(" + Render(Compilar(((DbElementExpression)e).Argument)) + ")";
                default:
                    throw new NotSupportedException("Expression not supported by the Npgsql stand-in: " + e.ExpressionKind);
            }
        }

        private string Binaria(DbExpression e, string operador)
        {
            var binaria = (DbBinaryExpression)e;
            return "(" + Escalar(binaria.Left) + operador + Escalar(binaria.Right) + ")";
        }

        private string Aritmetica(DbExpression e, string operador)
        {
            var argumentos = ((DbArithmeticExpression)e).Arguments;
            return "(" + Escalar(argumentos[0]) + operador + Escalar(argumentos[1]) + ")";
        }

        private string Literal(object valor, TypeUsage tipo)
        {
            if (_constantesComoParametros)
            {
                var nombre = "p" + Parametros.Count.ToString(CultureInfo.InvariantCulture);
                Parametros.Add(NpgsqlServices.CrearParametro(nombre, tipo, valor));
                return "@" + nombre;
            }
            var inv = CultureInfo.InvariantCulture;
            switch (((PrimitiveType)tipo.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return (bool)valor ? "TRUE" : "FALSE";
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return "CAST(" + Convert.ToString(valor, inv) + " AS int2)";
                case PrimitiveTypeKind.Int32: return "(" + ((int)valor).ToString(inv) + ")";
                case PrimitiveTypeKind.Int64: return "CAST(" + ((long)valor).ToString(inv) + " AS int8)";
                case PrimitiveTypeKind.Decimal: return "CAST(" + ((decimal)valor).ToString(inv) + " AS numeric)";
                case PrimitiveTypeKind.Double: return "CAST('" + ((double)valor).ToString("R", inv) + "' AS float8)";
                case PrimitiveTypeKind.Single: return "CAST('" + ((float)valor).ToString("R", inv) + "' AS float4)";
                case PrimitiveTypeKind.String: return "'" + ((string)valor).Replace("'", "''") + "'";
                case PrimitiveTypeKind.DateTime: return "TIMESTAMP '" + ((DateTime)valor).ToString("yyyy-MM-dd HH:mm:ss.ffffff", inv) + "'";
                case PrimitiveTypeKind.DateTimeOffset: return "TIMESTAMPTZ '" + ((DateTimeOffset)valor).ToString("yyyy-MM-dd HH:mm:ss.ffffffzzz", inv) + "'";
                case PrimitiveTypeKind.Time: return "INTERVAL '" + ((TimeSpan)valor).TotalSeconds.ToString(inv) + " seconds'";
                case PrimitiveTypeKind.Guid: return "CAST('" + valor + "' AS uuid)";
                case PrimitiveTypeKind.Binary: return "DECODE('" + BitConverter.ToString((byte[])valor).Replace("-", "") + "', 'hex')";
                default: throw new NotSupportedException("Constant not supported by the Npgsql stand-in: " + tipo);
            }
        }

        private static string TipoSql(TypeUsage tipo)
        {
            return NpgsqlProviderManifest.NombreTipoAlmacen(((PrimitiveType)tipo.EdmType).PrimitiveTypeKind);
        }

        private string LlamadaFuncion(DbFunctionExpression f)
        {
            var funcion = f.Function;
            if (funcion.AggregateAttribute && f.Arguments.Count == 1 && f.Arguments[0].ResultType.EdmType is CollectionType)
            {
                // An aggregate over a subquery, e.g. a Count() inside a projection.
                var c = Envolver(Compilar(f.Arguments[0]));
                return "(SELECT " + Agregado(funcion, false, Columna(c.Fila, Hojas(c.Elemento, "").First().Key), f.ResultType) + " FROM " + c.From + ")";
            }
            var a = f.Arguments.Select(Escalar).ToList();
            if (funcion.NamespaceName != "Edm")
            {
                var nombre = funcion.BuiltInAttribute ? (funcion.StoreFunctionNameAttribute ?? funcion.Name) : NombreFuncion(funcion);
                return funcion.NiladicFunctionAttribute ? nombre : nombre + "(" + string.Join(", ", a) + ")";
            }
            var tipo = TipoSql(f.ResultType);
            switch (funcion.Name)
            {
                case "Concat": return "(" + a[0] + " || " + a[1] + ")";
                case "Contains": return "(STRPOS(" + a[0] + ", " + a[1] + ") > 0)";
                case "StartsWith": return "(LEFT(" + a[0] + ", CHAR_LENGTH(" + a[1] + ")) = " + a[1] + ")";
                case "EndsWith": return "(RIGHT(" + a[0] + ", CHAR_LENGTH(" + a[1] + ")) = " + a[1] + ")";
                case "IndexOf": return "STRPOS(" + a[1] + ", " + a[0] + ")";
                case "Length": return "CHAR_LENGTH(" + a[0] + ")";
                case "Substring": return "SUBSTR(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "Left": return "LEFT(" + a[0] + ", " + a[1] + ")";
                case "Right": return "RIGHT(" + a[0] + ", " + a[1] + ")";
                case "ToLower": return "LOWER(" + a[0] + ")";
                case "ToUpper": return "UPPER(" + a[0] + ")";
                case "Trim": return "BTRIM(" + a[0] + ")";
                case "LTrim": return "LTRIM(" + a[0] + ")";
                case "RTrim": return "RTRIM(" + a[0] + ")";
                case "Replace": return "REPLACE(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "Reverse": return "REVERSE(" + a[0] + ")";
                case "Abs": return "ABS(" + a[0] + ")";
                case "Ceiling": return "CEILING(" + a[0] + ")";
                case "Floor": return "FLOOR(" + a[0] + ")";
                case "Power": return "CAST(POWER(" + a[0] + ", " + a[1] + ") AS " + tipo + ")";
                case "Round":
                case "Truncate":
                    var fn = funcion.Name == "Round" ? "ROUND" : "TRUNC";
                    return "CAST(" + fn + "(CAST(" + a[0] + " AS numeric)" + (a.Count > 1 ? ", " + a[1] : "") + ") AS " + tipo + ")";
                case "Year": return Parte("year", a[0]);
                case "Month": return Parte("month", a[0]);
                case "Day": return Parte("day", a[0]);
                case "Hour": return Parte("hour", a[0]);
                case "Minute": return Parte("minute", a[0]);
                case "Second": return "CAST(FLOOR(DATE_PART('second', " + a[0] + ")) AS int4)";
                case "Millisecond": return "CAST(MOD(CAST(DATE_PART('milliseconds', " + a[0] + ") AS numeric), 1000) AS int4)";
                case "DayOfYear": return Parte("doy", a[0]);
                case "CurrentDateTime": return "LOCALTIMESTAMP";
                case "CurrentUtcDateTime": return "(NOW() AT TIME ZONE 'UTC')";
                case "CurrentDateTimeOffset": return "NOW()";
                case "TruncateTime": return "DATE_TRUNC('day', " + a[0] + ")";
                case "AddYears": return Sumar(a, "1 year");
                case "AddMonths": return Sumar(a, "1 month");
                case "AddDays": return Sumar(a, "1 day");
                case "AddHours": return Sumar(a, "1 hour");
                case "AddMinutes": return Sumar(a, "1 minute");
                case "AddSeconds": return Sumar(a, "1 second");
                case "AddMilliseconds": return Sumar(a, "1 millisecond");
                case "DiffYears": return "(" + Parte("year", a[1]) + " - " + Parte("year", a[0]) + ")";
                case "DiffMonths": return "((" + Parte("year", a[1]) + " - " + Parte("year", a[0]) + ") * 12 + " + Parte("month", a[1]) + " - " + Parte("month", a[0]) + ")";
                case "DiffDays": return "(CAST(" + a[1] + " AS date) - CAST(" + a[0] + " AS date))";
                case "DiffHours": return Diferencia(a, "hour", 3600);
                case "DiffMinutes": return Diferencia(a, "minute", 60);
                case "DiffSeconds": return Diferencia(a, "second", 1);
                case "CreateDateTime": return "MAKE_TIMESTAMP(" + string.Join(", ", a) + ")";
                case "NewGuid": return "GEN_RANDOM_UUID()";
                case "BitwiseAnd": return "(" + a[0] + " & " + a[1] + ")";
                case "BitwiseOr": return "(" + a[0] + " | " + a[1] + ")";
                case "BitwiseXor": return "(" + a[0] + " # " + a[1] + ")";
                case "BitwiseNot": return "(~" + a[0] + ")";
                default: throw new NotSupportedException("Function not supported by the Npgsql stand-in: Edm." + funcion.Name);
            }
        }

        private static string Parte(string parte, string fecha)
        {
            return "CAST(DATE_PART('" + parte + "', " + fecha + ") AS int4)";
        }

        private static string Sumar(List<string> a, string intervalo)
        {
            return "(" + a[0] + " + " + a[1] + " * INTERVAL '" + intervalo + "')";
        }

        private static string Diferencia(List<string> a, string parte, int segundos)
        {
            return "CAST(FLOOR(EXTRACT(EPOCH FROM DATE_TRUNC('" + parte + "', " + a[1] + ") - DATE_TRUNC('" + parte + "', " + a[0] + ")) / " + segundos + ") AS int4)";
        }

        #endregion
    }
}
