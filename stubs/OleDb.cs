// Stand-in for System.Data.OleDb with Microsoft's Jet 4.0 provider, which this machine cannot have
// (Mono's OleDb throws NotImplementedException and Jet exists only on Windows). It holds only the members
// that the data-access layer calls and hands the SQL to SQLite through Mono.Data.Sqlite: the connection
// string's Data Source file (Biblioteka.mdb) is opened as an SQLite database. Where Jet and SQLite differ
// on that SQL, it does what Jet does: SELECT TOP n runs as LIMIT n, and integers come back as Int32.
using System;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal SqliteConnection sqlite;

        public OleDbConnection(string connectionString)
        {
            // Jet fails to open a database file that is missing; SQLite would create it.
            sqlite = new SqliteConnection(connectionString + ";FailIfMissing=True");
        }

        public void Open()
        {
            sqlite.Open();
        }

        public void Close()
        {
            sqlite.Close();
        }
    }

    public class OleDbCommand
    {
        internal SqliteCommand sqlite;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            // Only a TOP that opens the whole text becomes LIMIT; SQLite rejects TOP anywhere
            // else, such as in a subquery.
            sqlite = new SqliteCommand(Regex.Replace(commandText, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", "SELECT $2 LIMIT $1",
                RegexOptions.IgnoreCase | RegexOptions.Singleline), connection.sqlite);
        }

        public SqliteParameterCollection Parameters
        {
            get { return sqlite.Parameters; }
        }

        public object ExecuteScalar()
        {
            object rezultat = sqlite.ExecuteScalar();
            return rezultat is long ? (object)Convert.ToInt32(rezultat) : rezultat;
        }

        public int ExecuteNonQuery()
        {
            return sqlite.ExecuteNonQuery();
        }
    }

    public class OleDbDataAdapter
    {
        private SqliteDataAdapter sqlite;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
            : this(new OleDbCommand(selectCommandText, selectConnection))
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            sqlite = new SqliteDataAdapter(selectCommand.sqlite);
        }

        public int Fill(DataTable dataTable)
        {
            return sqlite.Fill(dataTable);
        }
    }
}
