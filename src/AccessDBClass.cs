using System.Data;
using System.Data.OleDb;

namespace AccessDB
{
    /// <summary>
    /// An open connection to an Access database through the Jet provider.
    /// </summary>
    public class AccessDBClass
    {
        private OleDbConnection connection;

        public AccessDBClass(string path)
        {
            connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path);
            connection.Open();
        }

        /// <summary>
        /// The user tables, a row each with a TABLE_NAME column.
        /// </summary>
        public DataTable SelectTableName()
        {
            return connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
        }

        public DataTable SelectToDataTable(string sql)
        {
            DataTable table = new DataTable();
            new OleDbDataAdapter(sql, connection).Fill(table);
            return table;
        }

        public int ExcuteSQL(string sql)
        {
            return new OleDbCommand(sql, connection).ExecuteNonQuery();
        }

        public int ExecuteSQLNonquery(string sql)
        {
            return ExcuteSQL(sql);
        }

        public void Close()
        {
            connection.Close();
        }
    }
}
