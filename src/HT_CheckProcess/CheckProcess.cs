/*
 * Reads users, check-process records and parts from SQL Server, and writes check-process rows and
 * schedule status; each method opens its own connection from DBConstr.settingDB(). Each query
 * method binds its trimmed argument to a parameterised SELECT and lets SqlDataAdapter.Fill open
 * and close the connection. It returns a DataTable that is empty when nothing matches. The two
 * write methods open a connection, run one statement in a transaction, and return true after
 * commit or false after rollback. A null string argument therefore throws from a query method but
 * makes a write method return false.
 */
using System;
using System.Linq;
using System.Text;

using System.Data;
using System.Data.SqlClient;
using HT_CheckProcess;


namespace HT_CheckProcess
{
    public class CheckProcess
    {

        /// <summary>
        /// Lists enabled users (ENABLE of '1' or 'y') other than those with PERMISSION 'QA',
        /// ordered by USERID; the PASSWORD column comes back with each row.
        /// </summary>
        public DataTable getDataUserAll()
        {

            SqlConnection conn = new SqlConnection();
            SqlCommand cmds = new SqlCommand();
            DataTable dt = new DataTable();
 
            conn.ConnectionString = DBConstr.settingDB();
            
            // Only the adapter is in a using block, and Fill opens and closes the connection. The
            // catch rethrows unchanged, so the caller sees the original exception.
            using (SqlDataAdapter adapter = new SqlDataAdapter())
            {
                try
                {
                    //conn is a SqlConnection object 
                    cmds.Connection = conn;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select USERID,NAME,PASSWORD,PERMISSION from TM_USER where (ENABLE = '1' or ENABLE = 'y') and PERMISSION <> 'QA' order by USERID");
                    cmds.CommandText = sb.ToString();

                    adapter.SelectCommand = cmds;
                    // dt is new in this call, so after Fill it holds only this query's rows.
                    adapter.Fill(dt);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return dt;

        }

        /// <summary>
        /// Uses the same enabled-user filter as getDataUserAll, but for one USERID and without
        /// excluding QA, so an unknown or disabled ID yields an empty table.
        /// </summary>
        public DataTable getDataUserID(string _userId)
        {

            SqlConnection conn = new SqlConnection();
            SqlCommand cmds = new SqlCommand();
            DataTable dt = new DataTable();
 
            conn.ConnectionString = DBConstr.settingDB();
            
            using (SqlDataAdapter adapter = new SqlDataAdapter())
            {
                try
                {
                    //conn is a SqlConnection object 
                    cmds.Connection = conn;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select USERID,NAME,PASSWORD,PERMISSION from TM_USER where (ENABLE = '1' or ENABLE = 'y')");
                    sb.Append(" and USERID = @UserId order by USERID");
                    cmds.CommandText = sb.ToString();

                    // The ID is trimmed before binding, so a padded ID matches the stored unpadded
                    // one. A null ID throws NullReferenceException, which the catch rethrows.
                    cmds.Parameters.AddWithValue("@UserId", _userId.Trim());
                    adapter.SelectCommand = cmds;
                    adapter.Fill(dt);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return dt;

        }

        /// <summary>
        /// Returns the enabled user only when PERMISSION is LEADER or ADMINISTRATOR, so a non-empty
        /// table means that user holds one of those two roles.
        /// </summary>
        public DataTable getDataUserIDPermission(string _userId)
        {

            SqlConnection conn = new SqlConnection();
            SqlCommand cmds = new SqlCommand();
            DataTable dt = new DataTable();
 
            conn.ConnectionString = DBConstr.settingDB();
            
            using (SqlDataAdapter adapter = new SqlDataAdapter())
            {
                try
                {
                    //conn is a SqlConnection object 
                    cmds.Connection = conn;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select USERID,NAME,PASSWORD,PERMISSION from TM_USER where (ENABLE = '1' or ENABLE = 'y')");
                    sb.Append(" and USERID = @UserId and (PERMISSION = 'LEADER' or PERMISSION = 'ADMINISTRATOR') order by USERID");
                    cmds.CommandText = sb.ToString();

                    cmds.Parameters.AddWithValue("@UserId", _userId.Trim());
                    adapter.SelectCommand = cmds;
                    adapter.Fill(dt);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return dt;

        }

        /// <summary>
        /// Returns every stored row whose QRKANBAN equals the scanned text, so a row count above
        /// zero means that value is already recorded.
        /// </summary>
        public DataTable getDataScanKanban(string _scanKanban)
        {

            SqlConnection conn = new SqlConnection();
            SqlCommand cmds = new SqlCommand();
            DataTable dt = new DataTable();
 
            conn.ConnectionString = DBConstr.settingDB();
            
            using (SqlDataAdapter adapter = new SqlDataAdapter())
            {
                try
                {
                    //conn is a SqlConnection object 
                    cmds.Connection = conn;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select QRKANBAN, SERIAL from TT_CHECK_PROCESS where QRKANBAN = @scanKanban");
                    cmds.CommandText = sb.ToString();

                    cmds.Parameters.AddWithValue("@scanKanban", _scanKanban.Trim());
                    adapter.SelectCommand = cmds;
                    adapter.Fill(dt);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return dt;

        }

        /// <summary>
        /// Looks the scanned text up in CUST_SERIAL, not QRKANBAN, and returns the CUST_PART of
        /// each matching row.
        /// </summary>
        public DataTable getDataScanGatewayKanban(string _scanKanban)
        {

            SqlConnection conn = new SqlConnection();
            SqlCommand cmds = new SqlCommand();
            DataTable dt = new DataTable();
 
            conn.ConnectionString = DBConstr.settingDB();
            
            using (SqlDataAdapter adapter = new SqlDataAdapter())
            {
                try
                {
                    //conn is a SqlConnection object 
                    cmds.Connection = conn;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select CUST_PART from TT_CHECK_PROCESS where CUST_SERIAL = @scanKanban");
                    cmds.CommandText = sb.ToString();

                    cmds.Parameters.AddWithValue("@scanKanban", _scanKanban.Trim());
                    adapter.SelectCommand = cmds;
                    adapter.Fill(dt);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return dt;

        }

        /// <summary>
        /// Only PKL_NO is selected, and it always equals the input, so the result tells the caller
        /// just how many records carry that PKL_NO.
        /// </summary>
        public DataTable getDataScanOrderSheet(string _scanKanban)
        {

            SqlConnection conn = new SqlConnection();
            SqlCommand cmds = new SqlCommand();
            DataTable dt = new DataTable();
 
            conn.ConnectionString = DBConstr.settingDB();
            
            using (SqlDataAdapter adapter = new SqlDataAdapter())
            {
                try
                {
                    //conn is a SqlConnection object 
                    cmds.Connection = conn;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select PKL_NO from TT_CHECK_PROCESS where PKL_NO = @scanKanban");
                    cmds.CommandText = sb.ToString();

                    cmds.Parameters.AddWithValue("@scanKanban", _scanKanban.Trim());
                    adapter.SelectCommand = cmds;
                    adapter.Fill(dt);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return dt;

        }

        /// <summary>
        /// Maps a PART_NUM in TM_PARTS to its CUST_PART_NUM. Several matching rows give several
        /// entries, and no match gives an empty table.
        /// </summary>
        public DataTable getDataPart(string _Part)
        {

            SqlConnection conn = new SqlConnection();
            SqlCommand cmds = new SqlCommand();
            DataTable dt = new DataTable();
 
            conn.ConnectionString = DBConstr.settingDB();
            
            using (SqlDataAdapter adapter = new SqlDataAdapter())
            {
                try
                {
                    //conn is a SqlConnection object 
                    cmds.Connection = conn;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" select CUST_PART_NUM from TM_PARTS where PART_NUM = @part");
                    cmds.CommandText = sb.ToString();

                    cmds.Parameters.AddWithValue("@part", _Part.Trim());
                    adapter.SelectCommand = cmds;
                    adapter.Fill(dt);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return dt;

        }

        /// <summary>
        /// Inserts one TT_CHECK_PROCESS row from the eleven arguments. Strings are trimmed and the
        /// two quantities go in as ints; PACKING_DATE and PACKING_TIME are sent as strings for the
        /// server to convert to those columns' types.
        /// </summary>
        public Boolean insertCheckProcess(string QRKANBAN, string SERIAL,
                                        string PKL_NO, string PART_ID,
                                        string CUST_PART, int ORDER_QTY,
                                        int PACKED_QTY, string PACKING_DATE,
                                        string PACKING_TIME, string CUST_SERIAL,
                                        string PACKING_BY)
        {

            using (SqlConnection con = new SqlConnection(DBConstr.settingDB()))
            {
                try
                {
                    con.Open();
                    // The transaction wraps a single INSERT, so a rollback undoes at most that one
                    // row.
                    using (SqlTransaction trx = con.BeginTransaction())
                    {
                        try
                        {
                            
                            using (SqlCommand cmd = new SqlCommand())
                            {
                                cmd.Connection = con;
                                // A command run on a connection with a pending local transaction
                                // must carry that transaction, or ExecuteNonQuery throws.
                                cmd.Transaction = trx;

                                StringBuilder sb = new StringBuilder();
                                sb.Append(" INSERT INTO TT_CHECK_PROCESS (QRKANBAN, SERIAL, PKL_NO, PART_ID, CUST_PART, ORDER_QTY, PACKED_QTY, PACKING_DATE, PACKING_TIME, CUST_SERIAL, PACKING_BY) ");
                                sb.Append(" VALUES (@QRKANBAN, @SERIAL, @PKL_NO, @PART_ID, @CUST_PART, @ORDER_QTY, @PACKED_QTY, @PACKING_DATE, @PACKING_TIME, @CUST_SERIAL, @PACKING_BY) ");
                                cmd.CommandText = sb.ToString();
                                cmd.Parameters.AddWithValue("@QRKANBAN", QRKANBAN.Trim());
                                cmd.Parameters.AddWithValue("@SERIAL", SERIAL.Trim());
                                cmd.Parameters.AddWithValue("@PKL_NO", PKL_NO.Trim());
                                cmd.Parameters.AddWithValue("@PART_ID", PART_ID.Trim());
                                cmd.Parameters.AddWithValue("@CUST_PART", CUST_PART.Trim());
                                cmd.Parameters.AddWithValue("@ORDER_QTY", ORDER_QTY);
                                cmd.Parameters.AddWithValue("@PACKED_QTY", PACKED_QTY);
                                cmd.Parameters.AddWithValue("@PACKING_DATE", PACKING_DATE.Trim());
                                cmd.Parameters.AddWithValue("@PACKING_TIME", PACKING_TIME.Trim());
                                cmd.Parameters.AddWithValue("@CUST_SERIAL", CUST_SERIAL.Trim());
                                cmd.Parameters.AddWithValue("@PACKING_BY", PACKING_BY.Trim());
                                // A constraint violation, a failed conversion or a null argument's
                                // Trim above throws before commit. The inner catch turns it into a
                                // rollback and false.
                                cmd.ExecuteNonQuery();
                            }
                            trx.Commit();
                            return true;
                        }
                        catch(Exception ex)
                        {
                            // The error is only written to the console, so the caller sees nothing
                            // but false.
                            System.Console.WriteLine(ex.Message);
                            trx.Rollback();
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached when opening the connection or starting the transaction fails, or
                    // when Rollback itself throws; these errors are rethrown after logging.
                    System.Console.WriteLine(ex.Message);
                    throw;
                }
                finally
                {
                    // Runs after either return as well; the using block then disposes the
                    // connection.
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Sets status to WORKING on the ProductionSchedule row whose id equals the trimmed
        /// argument. The affected-row count is ignored, so an id with no matching row still commits
        /// and returns true.
        /// </summary>
        public Boolean setStatustoWorking(string _scheId)
        {

            using (SqlConnection con = new SqlConnection(DBConstr.settingDB()))
            {
                try
                {
                    con.Open();
                    using (SqlTransaction trx = con.BeginTransaction())
                    {
                        try
                        {

                            using (SqlCommand cmd = new SqlCommand())
                            {
                                cmd.Connection = con;
                                cmd.Transaction = trx;

                                StringBuilder sb = new StringBuilder();
                                sb.Append(" update  [ProductionSchedule] set   ");
                                sb.Append(" status = 'WORKING' ");
                                sb.Append(" where id =@rootSchId;  ");
                                cmd.CommandText = sb.ToString();
                                // The id is bound as a string, so the server converts it when
                                // comparing it with the id column.
                                cmd.Parameters.AddWithValue("@rootSchId", _scheId.Trim());
                                
                                cmd.ExecuteNonQuery();
                            }
                            trx.Commit();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            // Handled the same way as in insertCheckProcess: log the error, roll
                            // back, report false.
                            System.Console.WriteLine(ex.Message);
                            trx.Rollback();
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                    throw;
                }
                finally
                {
                    con.Close();
                }
            }
        }

    }
}
