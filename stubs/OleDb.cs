// Stand-in for the Jet OLE DB provider on machines without one: Mono has no OleDb and there is
// no Jet engine off Windows. It holds only what AccessDB.AccessDBClass calls and hands the work
// to SQLite through Mono.Data.Sqlite, so the .mdb files are SQLite database files here. The Jet
// SQL that SQLite does not take is rewritten on the way; everything else goes to SQLite as it is.
using System.Collections.Generic;
using System.Globalization;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class OleDbSchemaGuid
    {
        // The user tables: the only schema this stand-in serves.
        public static readonly Guid Tables = Guid.NewGuid();
    }

    internal class OleDbConnection
    {
        private static readonly Regex Literal = new Regex("'(?:[^']|'')*'");
        private readonly SqliteConnection sqlite;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder jet = new DbConnectionStringBuilder { ConnectionString = connectionString };
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = (string)jet["Data Source"];
            builder.FailIfMissing = true;
            sqlite = new SqliteConnection(builder.ConnectionString);
        }

        public void Open()
        {
            sqlite.Open();
        }

        public void Close()
        {
            sqlite.Close();
        }

        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable tables = new DataTable();
            new OleDbDataAdapter("select name as TABLE_NAME from sqlite_master where type = 'table' and name not like 'sqlite%' order by name", this).Fill(tables);
            return tables;
        }

        /// <summary>
        /// A command for SQLite, with each quoted date in the current culture's general format, as
        /// DateTime values print, turned into the ISO form that Mono.Data.Sqlite reads back.
        /// </summary>
        internal SqliteCommand Command(string sql)
        {
            return new SqliteCommand(Literal.Replace(sql, literal =>
            {
                DateTime date;
                string text = literal.Value.Substring(1, literal.Length - 2);
                return DateTime.TryParseExact(text, "G", CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                    ? "'" + date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'"
                    : literal.Value;
            }), sqlite);
        }
    }

    internal class OleDbCommand
    {
        private static readonly Regex AlterColumn = new Regex(@"^\s*alter\s+table\s+(\S+)\s+alter\s+column\s+(\S+)\s+(.+?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex AddColumns = new Regex(@"^\s*alter\s+table\s+(\S+)\s+add\s+(.+?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private readonly string sql;
        private readonly OleDbConnection connection;

        public OleDbCommand(string sql, OleDbConnection connection)
        {
            this.sql = sql;
            this.connection = connection;
        }

        public int ExecuteNonQuery()
        {
            Match alter = AlterColumn.Match(sql);
            if (alter.Success)
            {
                return ChangeColumnType(alter.Groups[1].Value, alter.Groups[2].Value, alter.Groups[3].Value);
            }
            Match add = AddColumns.Match(sql);
            if (add.Success)
            {
                // SQLite adds one column a statement.
                int count = 0;
                foreach (string column in add.Groups[2].Value.Split(','))
                {
                    count += Run("alter table " + add.Groups[1].Value + " add " + SqliteType(column));
                }
                return count;
            }
            return Run(sql);
        }

        /// <summary>
        /// SQLite has no ALTER COLUMN: the table is made again with the column's declared type
        /// changed, and its rows are copied.
        /// </summary>
        private int ChangeColumnType(string table, string column, string type)
        {
            List<string> columns = new List<string>();
            using (SqliteCommand info = connection.Command("pragma table_info(" + table + ")"))
            using (SqliteDataReader reader = info.ExecuteReader())
            {
                while (reader.Read())
                {
                    string name = Convert.ToString(reader["name"]);
                    string declared = string.Equals(name, column, StringComparison.OrdinalIgnoreCase) ? SqliteType(type) : Convert.ToString(reader["type"]);
                    columns.Add("[" + name + "] " + declared);
                }
            }
            string copy = "[" + table + "_rebuilt]";
            return Run("begin; create table " + copy + " (" + string.Join(", ", columns) + "); insert into " + copy + " select * from " + table
                + "; drop table " + table + "; alter table " + copy + " rename to [" + table + "]; commit;");
        }

        // Jet's single is SQLite's real, which Mono.Data.Sqlite reads as System.Single.
        private static string SqliteType(string definition)
        {
            return Regex.Replace(definition, @"\bsingle\b", "real", RegexOptions.IgnoreCase);
        }

        private int Run(string statement)
        {
            using (SqliteCommand command = connection.Command(statement))
            {
                return command.ExecuteNonQuery();
            }
        }
    }

    internal class OleDbDataAdapter
    {
        private readonly string sql;
        private readonly OleDbConnection connection;

        public OleDbDataAdapter(string sql, OleDbConnection connection)
        {
            this.sql = sql;
            this.connection = connection;
        }

        public int Fill(DataTable table)
        {
            using (SqliteCommand command = connection.Command(sql))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
            {
                return adapter.Fill(table);
            }
        }
    }
}
