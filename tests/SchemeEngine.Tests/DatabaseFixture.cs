using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Npgsql;
using SqlServerStandIn;
using Xunit;

namespace SchemeEngine.Tests
{
    /// <summary>
    /// A fresh PostgreSQL database for the run behind the SQL Server stand-in, with Schema.sql
    /// loaded through SqlConnection as against SQL Server. The PostgreSQL server comes from
    /// SCHEME_TEST_POSTGRES (default: postgres on 127.0.0.1).
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        private readonly string _adminConnectionString = Environment.GetEnvironmentVariable("SCHEME_TEST_POSTGRES")
            ?? "Host=127.0.0.1;Username=postgres;Password=postgres";
        /// <summary>
        /// Format N gives 32 lowercase hex digits without dashes, so the name can stand unquoted in
        /// CREATE and DROP DATABASE and differs on each run.
        /// </summary>
        private readonly string _database = "scheme_test_" + Guid.NewGuid().ToString("N");
        private readonly TdsServer _server;

        public string PostgresConnectionString { get; }
        public string ConnectionString { get; }

        public DatabaseFixture()
        {
            using (var admin = new NpgsqlConnection(_adminConnectionString))
            {
                admin.Open();
                new NpgsqlCommand($"CREATE DATABASE {_database}", admin).ExecuteNonQuery();
            }
            PostgresConnectionString = new NpgsqlConnectionStringBuilder(_adminConnectionString) { Database = _database }.ToString();
            _server = new TdsServer(PostgresConnectionString, 0);
            _server.Start();
            ConnectionString = $"Server=127.0.0.1,{_server.Port};Database={_database};User Id=sa;Password=unused";
            using var conn = new SqlConnection(ConnectionString);
            conn.Open();
            string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "Schema.sql"));
            // GO is not SQL but a batch separator of SQL Server tools, so the script is split on
            // lines holding only GO: two statements with a GO line between them give two batches,
            // and blank pieces are dropped.
            foreach (string batch in Regex.Split(schema, @"^GO\s*$", RegexOptions.Multiline).Where(b => b.Trim().Length > 0))
            {
                new SqlCommand(batch, conn).ExecuteNonQuery();
            }
        }

        /// <summary>Empties every table, so that each test starts from its own rows.</summary>
        public void Clear()
        {
            Execute("TRUNCATE SCHEME_MASTER, SCHEME_AREA_DETAIL, SCHEME_BRAND_DETAIL, SCHEME_DISCOUNT_RANGE, SCHEME_CHANNEL_EXCLUSION, " +
                "SCHEME_SUBTYPE_EXCLUSION, SCHEME_BUDGET_VS_APPLIED, RMD_ACLIST, company, PRICE_APPROVAL, PRICE_FORMULA_MASTER, MENUITEM, CHANNEL_HIERARCHY");
        }

        /// <summary>Inserts one row whose columns and values are the properties of row.</summary>
        public void Insert(string table, object row)
        {
            var properties = row.GetType().GetProperties();
            // Each property name becomes both a column and a parameter: new { MCODE = "ITEM1",
            // DISTSELLINGPRICE = 120m } gives INSERT INTO table (MCODE, DISTSELLINGPRICE) VALUES
            // (@MCODE, @DISTSELLINGPRICE).
            Execute($"INSERT INTO {table} ({string.Join(", ", properties.Select(p => p.Name))}) " +
                $"VALUES ({string.Join(", ", properties.Select(p => "@" + p.Name))})",
                properties.Select(p => new NpgsqlParameter(p.Name, p.GetValue(row))).ToArray());
        }

        public void Execute(string sql, params NpgsqlParameter[] parameters)
        {
            using var conn = new NpgsqlConnection(PostgresConnectionString);
            conn.Open();
            using var cmd = new NpgsqlCommand(sql, conn);
            cmd.Parameters.AddRange(parameters);
            cmd.ExecuteNonQuery();
        }

        public void Dispose()
        {
            // Pooled connections to the test database are closed first, and WITH (FORCE) ends any
            // session still open, since PostgreSQL will not drop a database in use.
            _server.Dispose();
            SqlConnection.ClearAllPools();
            NpgsqlConnection.ClearAllPools();
            using var admin = new NpgsqlConnection(_adminConnectionString);
            admin.Open();
            new NpgsqlCommand($"DROP DATABASE {_database} WITH (FORCE)", admin).ExecuteNonQuery();
        }
    }

    /// <summary>
    /// xUnit makes one DatabaseFixture for every test class marked [Collection("database")] and
    /// runs those classes one after another, which lets each test start with Clear.
    /// </summary>
    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
