/*
 * Checks the jobs snapshot against a real pubs.db: each test rebuilds the jobs table, runs
 * DoSnapshot, and compares the job_desc values left, expecting both rows or none.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Snapshot.Tests
{
    public class SnapshotJobsTests
    {
        // Makes the jobs table in pubs.db anew, runs DoSnapshot, and returns the job_desc values it left.
        private static string JobsAfterSnapshot(string createJobs)
        {
            using var pubs = new SqliteConnection("Data Source=pubs.db");
            pubs.Open();
            var cmd = pubs.CreateCommand();
            cmd.CommandText = "drop table if exists jobs; " + createJobs;
            cmd.ExecuteNonQuery();
            SnapshotJobs.DoSnapshot();
            // On an empty table group_concat gives NULL, which ExecuteScalar returns as DBNull, so
            // the as-cast yields null.
            cmd.CommandText = "select group_concat(job_desc, '|') from jobs";
            return cmd.ExecuteScalar() as string;
        }

        [Fact]
        public void InsertsBothJobs()
        {
            Assert.Equal("new job|Grand Poobah", JobsAfterSnapshot(File.ReadAllText("pubs.sql")));
        }

        [Fact]
        public void RollsBackBothWhenSecondInsertFails()
        {
            // A null result means no rows remain, so the first insert must have been undone too.
            Assert.Null(JobsAfterSnapshot("create table jobs (job_desc varchar(50), min_lvl tinyint, max_lvl tinyint check (max_lvl < 200))"));
        }
    }
}
