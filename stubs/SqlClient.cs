// Stands in for SQL Server, which does not run here: these System.Data.SqlClient types
// hand the program's calls on to SQLite (Microsoft.Data.Sqlite).
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection : SqliteConnection
    {
        // Database pubs is the file pubs.db in the current folder; server=. and integrated security need nothing.
        public SqlConnection(string connectionString)
            : base(new SqliteConnectionStringBuilder
            {
                DataSource = new DbConnectionStringBuilder { ConnectionString = connectionString }["database"] + ".db",
                Mode = SqliteOpenMode.ReadWrite
            }.ToString())
        {
        }

        public new SqlCommand CreateCommand()
        {
            return new SqlCommand("", this, null);
        }

        public new SqlTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            // SQLite never lets a transaction see another's uncommitted rows, and Microsoft.Data.Sqlite refuses Snapshot.
            return new SqlTransaction(base.BeginTransaction(IsolationLevel.Serializable));
        }
    }

    public class SqlTransaction
    {
        internal readonly SqliteTransaction Inner;

        internal SqlTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
        }

        public void Rollback()
        {
            Inner.Rollback();
        }
    }

    public class SqlCommand : SqliteCommand
    {
        public SqlCommand(string commandText, SqlConnection connection, SqlTransaction transaction)
            : base(commandText, connection, transaction?.Inner)
        {
        }
    }

    /// <summary>
    /// Nothing here throws this type; failures come as SqliteException, unlike SqlClient, which
    /// throws SqlException.
    /// </summary>
    public class SqlException : DbException
    {
    }
}
