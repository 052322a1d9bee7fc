// Stand-in: replaces the native SQLite.Interop side of System.Data.SQLite 1.0.x, which is not served here.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace RenviFen.Data
{
    /// <summary>
    /// Stand-in glue, not the project's own logic: EF6 provider services that let System.Data.SQLite.EF6 1.0.115.5
    /// run on the served System.Data.SQLite 2.0.4 (managed only, P/Invokes the machine's libsqlite3).
    /// Registered in Web.config for the invariant names System.Data.SQLite.EF6 and System.Data.SQLite.
    ///  1. The EF6 assembly calls an internal method whose signature changed in 2.0.x, so the manifest is built here.
    ///  2. Its SQL uses last_rows_affected() (identity read-back; rewritten to changes()) and CHARINDEX
    ///     (string.Contains; registered below as a managed function), which only 1.0.x's native library had.
    ///  3. It drops every CAST, so x.ID.ToString() in a projection is rewritten to TRIM(x), the text form of x.
    /// </summary>
    public sealed class SQLiteEF6ProviderServices : DbProviderServices
    {
        public static readonly SQLiteEF6ProviderServices Instance = new SQLiteEF6ProviderServices();

        private static readonly Assembly Ef6Assembly = typeof(System.Data.SQLite.EF6.SQLiteProviderFactory).Assembly;
        private static readonly Type ManifestType = Ef6Assembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest", true);
        private static readonly DbProviderServices Inner = (DbProviderServices)Ef6Assembly
            .GetType("System.Data.SQLite.EF6.SQLiteProviderServices", true)
            .GetField("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .GetValue(null);
        private static readonly ConstructorInfo XmlManifestCtor = typeof(DbXmlEnabledProviderManifest).GetConstructor(
            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(XmlReader) }, null);
        private static readonly MethodInfo SetFromOptions = ManifestType.GetMethod(
            "SetFromOptions", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        static SQLiteEF6ProviderServices()
        {
            // bound by System.Data.SQLite to every connection opened from now on
            SQLiteFunction.RegisterFunction(typeof(CharIndexFunction));
        }

        private SQLiteEF6ProviderServices() { }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var query = commandTree as DbQueryCommandTree;
            if (query != null)
            {
                DbExpression rewritten = query.Query.Accept(new CastToStringRewriter());
                if (!ReferenceEquals(rewritten, query.Query))
                    commandTree = new DbQueryCommandTree(query.MetadataWorkspace, query.DataSpace, rewritten, false /* validate: our ad-hoc TRIM is not in the workspace */, query.UseDatabaseNullSemantics);
            }

            DbCommandDefinition definition = Inner.CreateCommandDefinition(providerManifest, commandTree);
            if (commandTree is DbInsertCommandTree || commandTree is DbUpdateCommandTree)
            {
                // INSERT ...; SELECT [id] FROM [t] WHERE last_rows_affected() > 0 AND [rowid] = last_insert_rowid()
                DbCommand command = definition.CreateCommand();
                if (command.CommandText.IndexOf("last_rows_affected()", StringComparison.Ordinal) >= 0)
                {
                    command.CommandText = command.CommandText.Replace("last_rows_affected()", "changes()");
                    return CreateCommandDefinition(command);
                }
            }
            return definition;
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return Inner.GetProviderManifestToken(connection);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            // == new SQLiteProviderManifest(manifestToken), minus the broken internal call
            object manifest = FormatterServices.GetUninitializedObject(ManifestType);
            using (var stream = Ef6Assembly.GetManifestResourceStream("System.Data.SQLite.SQLiteProviderServices.ProviderManifest.xml"))
            using (var reader = XmlReader.Create(stream))
                XmlManifestCtor.Invoke(manifest, new object[] { reader });
            // public in 2.0.x; identical to the old internal ParseConnectionString(token, false, true)
            SortedList<string, string> opts = SQLiteConnection.ParseConnectionString(null, manifestToken, false, true, false);
            SetFromOptions.Invoke(manifest, new object[] { opts });
            return (DbProviderManifest)manifest;
        }

        /// <summary>CAST(x AS string) -> TRIM(x) (the 1.0.x generator would emit a bare x).</summary>
        private sealed class CastToStringRewriter : DefaultExpressionVisitor
        {
            public override DbExpression Visit(DbCastExpression expression)
            {
                DbExpression argument = VisitExpression(expression.Argument);
                if (IsString(expression.ResultType) && !IsString(argument.ResultType))
                {
                    var payload = new EdmFunctionPayload
                    {
                        Schema = null,
                        StoreFunctionName = "TRIM",
                        IsBuiltIn = true,
                        IsNiladic = false,
                        IsComposable = true,
                        IsAggregate = false,
                        ParameterTypeSemantics = ParameterTypeSemantics.AllowImplicitConversion,
                        Parameters = new[] { FunctionParameter.Create("value", argument.ResultType.EdmType, ParameterMode.In) },
                        ReturnParameters = new[] { FunctionParameter.Create("ReturnValue", expression.ResultType.EdmType, ParameterMode.ReturnValue) },
                    };
                    EdmFunction trim = EdmFunction.Create("TRIM", "SQLite", DataSpace.SSpace, payload, null);
                    return trim.Invoke(argument);
                }
                return ReferenceEquals(argument, expression.Argument) ? expression : argument.CastTo(expression.ResultType);
            }

            private static bool IsString(TypeUsage type)
            {
                var primitive = type.EdmType as PrimitiveType;
                return primitive != null && primitive.PrimitiveTypeKind == PrimitiveTypeKind.String;
            }
        }

        /// <summary>CHARINDEX(needle, haystack): 1-based position, 0 if absent, NULL if an argument is NULL; ordinal.</summary>
        [SQLiteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
        public sealed class CharIndexFunction : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is DBNull || args[1] is DBNull) return DBNull.Value;
                return (long)(Convert.ToString(args[1]).IndexOf(Convert.ToString(args[0]), StringComparison.Ordinal) + 1);
            }
        }
    }
}
