using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using static HT_CheckProcess.Tests.Harness;

namespace HT_CheckProcess.Tests
{
    /// <summary>CheckProcess's public calls against the database.</summary>
    [Collection("Program")]
    public class CheckProcessTests
    {
        readonly CheckProcess checkProcess = new CheckProcess();

        public CheckProcessTests()
        {
            // xUnit builds a new instance for every fact, so each fact starts from the same users,
            // parts and schedules.
            ResetDatabase();
            Sql("insert into TM_PARTS values ('PART-A', 'AAAAA-BBBBB'), ('PART-C', 'CCCCC-DDDDD');" +
                " insert into ProductionSchedule values (5, 'PLANNED'), (6, 'PLANNED')");
        }

        static string[] Column(DataTable table, string name)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();
        }

        [Fact]
        public void QueriesReturnTheRowsTheyAskFor()
        {
            // A padded user ID still finds OP01's row, while OP09, which ResetDatabase adds with
            // its last column '0', gives no row. For permissions, the operator OP01 gives no row
            // and AD01 gives ADMINISTRATOR.
            Assert.Equal(new[] { "Somchai" }, Column(checkProcess.getDataUserID(" OP01 "), "NAME"));
            Assert.Empty(Column(checkProcess.getDataUserID("OP09"), "NAME"));
            Assert.Equal(new[] { "AAAAA-BBBBB" }, Column(checkProcess.getDataPart("PART-A"), "CUST_PART_NUM"));
            Assert.Empty(Column(checkProcess.getDataUserIDPermission("OP01"), "USERID"));
            Assert.Equal(new[] { "ADMINISTRATOR" }, Column(checkProcess.getDataUserIDPermission("AD01"), "PERMISSION"));
        }

        [Fact]
        public void SetStatusToWorkingChangesThatScheduleOnly()
        {
            Assert.True(checkProcess.setStatustoWorking("5"));
            Assert.Equal(new[] { "5 WORKING", "6 PLANNED" },
                Query("select id || ' ' || status as s from ProductionSchedule order by id").Rows.Cast<DataRow>().Select(r => r["s"].ToString()));
        }

        [Fact]
        public void FailingStatementsThrowOrRollBack()
        {
            // The trigger aborts any insert of serial 'BAD'. Renaming the two tables makes every
            // query on TM_PARTS and ProductionSchedule fail. The facts below then show which calls
            // throw and which return false.
            Sql("create trigger refuse before insert on TT_CHECK_PROCESS when NEW.SERIAL = 'BAD' begin select raise(abort, 'refused'); end;" +
                " alter table TM_PARTS rename to TM_PARTS_OLD; alter table ProductionSchedule rename to OLD_SCHEDULE");
            try
            {
                Assert.Throws<SqlException>(() => checkProcess.getDataPart("PART-A"));
                Assert.False(checkProcess.setStatustoWorking("5"));
                Assert.False(checkProcess.insertCheckProcess("K", "BAD", "ORD1", "PART-A", "AAAAA-BBBBB", 1, 1, "20260101", "120000", "C", "OP01"));
                // The refused insert leaves TT_CHECK_PROCESS empty.
                Assert.Equal(0, Query("select * from TT_CHECK_PROCESS").Rows.Count);
                // A good serial still goes in, even with TM_PARTS renamed.
                Assert.True(checkProcess.insertCheckProcess("K", "S1", "ORD1", "PART-A", "AAAAA-BBBBB", 1, 1, "20260101", "120000", "C", "OP01"));
            }
            finally
            {
                // The finally block restores the tables and drops the trigger even when an assert
                // fails. Without it, later facts and ResetDatabase would find the tables missing.
                Sql("drop trigger refuse; alter table TM_PARTS_OLD rename to TM_PARTS; alter table OLD_SCHEDULE rename to ProductionSchedule");
            }
        }
    }
}
