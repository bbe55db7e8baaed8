/*
 * Opens a fresh MySQL connection for every call, using the connection string named conn. Queries
 * and inserts catch their errors and return null or 0, and single statements run through
 * ExecuteSqlTran inside a transaction. Command is the one place values get bound, as @p0, @p1 and
 * so on.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace SengGuipin
{
    /// <summary>
    /// 数据库连接（MariaDB）
    /// </summary>
    public class clsSqlConn
    {
        public static string ConnString
        {
            // Read again on every call; a missing conn entry makes this throw.
            get { return ConfigurationManager.ConnectionStrings["conn"].ConnectionString; }
        }

        /// <summary>
        /// 执行查询，出错时返回null
        /// </summary>
        public static DataTable GetDataTable(string strSql, params object[] values)
        {
            try
            {
                using (MySqlConnection con = new MySqlConnection(ConnString))
                {
                    DataTable dt = new DataTable();
                    // Fill opens and closes the connection itself, so no Open call is needed here.
                    new MySqlDataAdapter(Command(strSql, con, values)).Fill(dt);
                    return dt;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 执行一条SQL语句，返回影响的行数
        /// </summary>
        public static int ExecuteSql(string strSql, params object[] values)
        {
            // Even a single statement runs in a transaction, so a failing statement gives 0
            // instead of an exception.
            return ExecuteSqlTran(new List<string> { strSql }, values);
        }

        /// <summary>
        /// 执行增加语句，返回新记录的编号，出错时返回0
        /// </summary>
        public static int ExecuteInsert(string strSql, params object[] values)
        {
            try
            {
                using (MySqlConnection con = new MySqlConnection(ConnString))
                {
                    con.Open();
                    MySqlCommand cmd = Command(strSql, con, values);
                    cmd.ExecuteNonQuery();
                    // LastInsertedId is a long, cast down to int here.
                    return (int)cmd.LastInsertedId;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 在一个事务中执行多条SQL语句，返回影响的行数，失败时回滚并返回0
        /// </summary>
        public static int ExecuteSqlTran(List<string> sqlList, params object[] values)
        {
            using (MySqlConnection con = new MySqlConnection(ConnString))
            {
                // Open and BeginTransaction sit outside the try, so a failure to connect throws to
                // the caller instead of returning 0.
                con.Open();
                MySqlTransaction tran = con.BeginTransaction();
                try
                {
                    int count = 0;
                    foreach (string strSql in sqlList)
                    {
                        // Blank statements are skipped, and the same values feed every statement,
                        // so each one may use the same @p names.
                        if (strSql.Trim() != "")
                        {
                            MySqlCommand cmd = Command(strSql, con, values);
                            cmd.Transaction = tran;
                            count += cmd.ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
                    // This is the sum of affected rows, so 0 can also mean the statements matched
                    // nothing.
                    return count;
                }
                catch
                {
                    tran.Rollback();
                    return 0;
                }
            }
        }

        /// <summary>
        /// 语句中的参数@p0、@p1…依次取values中的值
        /// </summary>
        private static MySqlCommand Command(string strSql, MySqlConnection con, object[] values)
        {
            MySqlCommand cmd = new MySqlCommand(strSql, con);
            for (int i = 0; i < values.Length; i++)
            {
                // Values {5, "x"} bind @p0=5 and @p1="x".
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }
    }
}
