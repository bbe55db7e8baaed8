/*
 * Builds, and optionally runs, an UPDATE whose new values are raw SQL expressions.
 */
using System;

namespace SengGuipin
{
    public class clsService
    {
        /// <summary>
        /// 生成更新语句，blSql为true时只返回语句，否则同时执行
        /// </summary>
        public static string UpdateTable(string[] strField, string[] strValue, string strWhere, string tableName, bool blSql)
        {
            string strSql = "UPDATE " + tableName + " SET ";
            for (int i = 0; i < strField.Length; i++)
            {
                // strValue needs at least as many items as strField; {"Points"} with {"Points-30"}
                // and "WHERE Uid=5" on UserInfo gives UPDATE UserInfo SET Points=Points-30 WHERE
                // Uid=5.
                strSql += (i > 0 ? "," : "") + strField[i] + "=" + strValue[i];
            }
            strSql += " " + strWhere;
            if (!blSql)
            {
                clsSqlConn.ExecuteSql(strSql);
            }
            return strSql;
        }
    }
}
