// Stand-in for EntityFramework6.Npgsql, which the package registry does not serve: the Entity
// Framework 6 provider for PostgreSQL, run through Npgsql. It writes SQL for the command trees
// that this application's queries make (Any, First, Find, a whole table, an insert that returns
// the identity key, a delete by key), with every value sent as a parameter.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;

namespace Npgsql
{
    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        /// <summary>
        /// This stub gives a fixed token without touching the connection, unlike the real Npgsql
        /// provider, which reads the token from the server version over the connection.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => "15";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new NpgsqlProviderManifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            command.CommandText = new SqlGenerator(command).Generate(commandTree);
            return CreateCommandDefinition(command);
        }
    }

    internal class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Only four store types are declared here, so GetStoreType throws for an entity property
        /// of any other kind, while the real provider maps many more PostgreSQL types.
        /// </summary>
        private const string Manifest = @"<ProviderManifest Namespace=""Npgsql"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest"">
  <Types>
    <Type Name=""bool"" PrimitiveTypeKind=""Boolean"" />
    <Type Name=""int4"" PrimitiveTypeKind=""Int32"" />
    <Type Name=""int8"" PrimitiveTypeKind=""Int64"" />
    <Type Name=""text"" PrimitiveTypeKind=""String"">
      <FacetDescriptions>
        <MaxLength DefaultValue=""1073741823"" Constant=""true"" />
        <Unicode DefaultValue=""true"" Constant=""true"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
  </Types>
  <Functions />
</ProviderManifest>";

        public NpgsqlProviderManifest() : base(XmlReader.Create(new StringReader(Manifest))) { }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var edmType = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            return edmType.PrimitiveTypeKind == PrimitiveTypeKind.String
                ? TypeUsage.CreateStringTypeUsage(edmType, true, false)
                : TypeUsage.CreateDefaultTypeUsage(edmType);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            var storeType = StoreTypeNameToStorePrimitiveType.Values.FirstOrDefault(t => t.PrimitiveTypeKind == kind)
                ?? throw new NotSupportedException("No PostgreSQL type for " + kind);
            return TypeUsage.CreateDefaultTypeUsage(storeType);
        }

        protected override XmlReader GetDbInformation(string informationType) =>
            throw new ProviderIncompatibleException("The provider has no " + informationType);
    }

    /// <summary>Writes the SQL of one command tree; each relation becomes a SELECT, nested as the tree nests.</summary>
    internal class SqlGenerator
    {
        private readonly NpgsqlCommand command;

        public SqlGenerator(NpgsqlCommand command) { this.command = command; }

        public string Generate(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree query:
                    foreach (var parameter in query.Parameters)
                        command.Parameters.Add(new NpgsqlParameter(parameter.Key, DbTypeOf(parameter.Value)));
                    return Relation(query.Query);
                case DbInsertCommandTree insert:
                    var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                    return "INSERT INTO " + Target(insert.Target)
                        + " (" + string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))) + ")"
                        + " VALUES (" + string.Join(", ", clauses.Select(c => Sql(c.Value))) + ")"
                        + (insert.Returning == null ? "" : " RETURNING " + Columns(insert.Returning));
                case DbDeleteCommandTree delete:
                    return "DELETE FROM " + Target(delete.Target) + " WHERE " + Sql(delete.Predicate);
                default:
                    throw new NotSupportedException(tree.GetType().Name + " is not supported");
            }
        }

        private string Target(DbExpressionBinding target) => Table(((DbScanExpression)target.Expression).Target) + " AS " + Quote(target.VariableName);

        private static string Table(EntitySetBase set) => Quote(set.Schema) + "." + Quote(set.Table ?? set.Name);

        private string Relation(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    return "SELECT * FROM " + Table(scan.Target);
                case DbFilterExpression filter:
                    return "SELECT * FROM " + Input(filter.Input) + " WHERE " + Sql(filter.Predicate);
                case DbProjectExpression project:
                    return "SELECT " + Columns(project.Projection) + " FROM " + Input(project.Input);
                case DbLimitExpression limit:
                    return "SELECT * FROM (" + Relation(limit.Argument) + ") AS \"limited\" LIMIT " + Sql(limit.Limit);
                case DbNewInstanceExpression rows:
                    return string.Join(" UNION ALL ", rows.Arguments.Select(a => "SELECT " + Sql(a) + " AS \"C1\""));
                default:
                    throw new NotSupportedException(e.ExpressionKind + " is not supported as a relation");
            }
        }

        private string Input(DbExpressionBinding binding) => "(" + Relation(binding.Expression) + ") AS " + Quote(binding.VariableName);

        private string Columns(DbExpression row)
        {
            var properties = ((RowType)row.ResultType.EdmType).Properties;
            var values = ((DbNewInstanceExpression)row).Arguments;
            return string.Join(", ", values.Select((v, i) => Sql(v) + " AS " + Quote(properties[i].Name)));
        }

        private string Sql(DbExpression e)
        {
            switch (e)
            {
                case DbPropertyExpression property:
                    return Sql(property.Instance) + "." + Quote(property.Property.Name);
                case DbVariableReferenceExpression variable:
                    return Quote(variable.VariableName);
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbConstantExpression constant:
                    var name = "p" + command.Parameters.Count;
                    command.Parameters.Add(new NpgsqlParameter(name, constant.Value));
                    return "@" + name;
                case DbNullExpression _:
                    return "NULL";
                // Of the comparisons, only equality is written in this stub; less-than,
                // greater-than and the like throw NotSupportedException, and so do functions,
                // arithmetic and ordering, all of which the real provider turns into SQL.
                case DbComparisonExpression comparison when e.ExpressionKind == DbExpressionKind.Equals:
                    return "(" + Sql(comparison.Left) + " = " + Sql(comparison.Right) + ")";
                case DbAndExpression and:
                    return "(" + Sql(and.Left) + " AND " + Sql(and.Right) + ")";
                case DbOrExpression or:
                    return "(" + Sql(or.Left) + " OR " + Sql(or.Right) + ")";
                case DbNotExpression not:
                    return "(NOT " + Sql(not.Argument) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Sql(isNull.Argument) + " IS NULL)";
                case DbIsEmptyExpression isEmpty:
                    return "(NOT EXISTS (" + Relation(isEmpty.Argument) + "))";
                case DbCaseExpression @case:
                    return "(CASE" + string.Concat(@case.When.Select((w, i) => " WHEN " + Sql(w) + " THEN " + Sql(@case.Then[i])))
                        + " ELSE " + Sql(@case.Else) + " END)";
                default:
                    throw new NotSupportedException(e.ExpressionKind + " is not supported");
            }
        }

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        private static DbType DbTypeOf(TypeUsage type)
        {
            switch (((PrimitiveType)type.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return DbType.Boolean;
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.Int64: return DbType.Int64;
                case PrimitiveTypeKind.String: return DbType.String;
                default: throw new NotSupportedException(type.EdmType.Name + " parameters are not supported");
            }
        }
    }
}
