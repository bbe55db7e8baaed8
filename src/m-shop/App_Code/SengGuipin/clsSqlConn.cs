using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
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
            get { return ConfigurationManager.ConnectionStrings["conn"].ConnectionString; }
        }

        /// <summary>
        /// 执行查询，出错时返回null
        /// </summary>
        public static DataTable GetDataTable(string strSql)
        {
            try
            {
                using (MySqlConnection con = new MySqlConnection(ConnString))
                {
                    DataTable dt = new DataTable();
                    new MySqlDataAdapter(strSql, con).Fill(dt);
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
        public static int ExecuteSql(string strSql)
        {
            return ExecuteSqlTran(new List<string> { strSql });
        }

        /// <summary>
        /// 执行增加语句，返回新记录的编号，出错时返回0
        /// </summary>
        public static int ExecuteInsert(string strSql)
        {
            try
            {
                using (MySqlConnection con = new MySqlConnection(ConnString))
                {
                    con.Open();
                    MySqlCommand cmd = new MySqlCommand(strSql, con);
                    cmd.ExecuteNonQuery();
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
        public static int ExecuteSqlTran(List<string> sqlList)
        {
            using (MySqlConnection con = new MySqlConnection(ConnString))
            {
                con.Open();
                MySqlTransaction tran = con.BeginTransaction();
                try
                {
                    int count = 0;
                    foreach (string strSql in sqlList)
                    {
                        if (strSql.Trim() != "")
                        {
                            count += new MySqlCommand(strSql, con, tran).ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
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
        /// 把值写成SQL里的常量
        /// </summary>
        public static string SqlValue(object value)
        {
            if (value == null)
            {
                return "NULL";
            }
            if (value is bool)
            {
                return (bool)value ? "1" : "0";
            }
            if (value is DateTime)
            {
                return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") + "'";
            }
            if (value is string)
            {
                return "'" + SqlText((string)value) + "'";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 写在SQL字符串常量引号里的文字：MariaDB里反斜杠和单引号都要转义
        /// </summary>
        public static string SqlText(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
