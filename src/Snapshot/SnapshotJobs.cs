/*
 * Inserts two rows into the jobs table in one snapshot-isolation transaction, so both commit
 * together or neither does. DoSnapshot opens a connection from a fixed connection string, runs
 * both inserts through one command and rolls back if either insert or the commit throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Snapshot
{
    class SnapshotJobs
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            DoSnapshot();
        }


        public static void DoSnapshot()
        {

            string connectionString = GetConnectStringFromConfigFile();
            SqlConnection snapshotConn = new SqlConnection(connectionString);
            snapshotConn.Open();

            SqlCommand cmd = snapshotConn.CreateCommand();
            SqlTransaction snapshotTran = snapshotConn.BeginTransaction(IsolationLevel.Snapshot);

            // The command must carry the transaction, because executing a command on a connection
            // with a pending transaction and no Transaction set throws.
            SqlCommand cmd1 = new SqlCommand("insert into jobs values('new job', 100, 100)", snapshotConn, snapshotTran);

            try
            {
                cmd1.ExecuteNonQuery();
                // Reusing cmd1 keeps the second insert inside the same transaction.
                cmd1.CommandText = "insert into jobs values('Grand Poobah', 200, 200)";
                cmd1.ExecuteNonQuery();
                snapshotTran.Commit();
            }
            catch (Exception)
            {
                try
                {
                    // A SqlException from Rollback is ignored, and the original exception is not
                    // rethrown.
                    snapshotTran.Rollback();
                }
                catch (SqlException)
                {
                }
            }
            finally
            {
                cmd1.Dispose();
                snapshotConn.Dispose();
            }
        }

        private static string GetConnectStringFromConfigFile()
        {
            // Uses the local default instance with Windows authentication.
            return "server=.;integrated security=true;database=pubs";
        }
    }
}
