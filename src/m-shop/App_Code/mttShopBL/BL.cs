/*
 * Generic table access in which each BLxxx class passes itself as T and names its table by its
 * class name. Every operation builds SQL from that name plus caller-supplied WHERE text and hands
 * it to clsSqlConn with values bound as @p0, @p1 in order. Inserts and updates take an Md whose
 * non-null fields name the columns to write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using SengGuipin;

namespace mttShopBL
{
    /// <summary>
    /// 数据访问：T为BL+表名的类，对该表查询、增加、修改、删除
    /// </summary>
    public class BL<T>
    {
        public static string TableName
        {
            // Drops the first two letters, so BLUserInfo gives "UserInfo".
            get { return typeof(T).Name.Substring(2); }
        }

        /// <summary>
        /// SELECT strField FROM 表 strWhere，strWhere中的@p0起依次为values，出错时返回null
        /// </summary>
        public static DataTable getDtb(string strName, string strWhere, string strField, params object[] values)
        {
            string strLimit = "";
            // A leading "top N " becomes a MySQL LIMIT, so "top 5 a,b" selects a,b with LIMIT 5;
            // the number must be followed by whitespace.
            Match top = Regex.Match(strField, @"^\s*top\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                strField = strField.Substring(top.Length);
                strLimit = " LIMIT " + top.Groups[1].Value;
            }
            return clsSqlConn.GetDataTable("SELECT " + strField + " FROM " + TableName + " " + strWhere + strLimit, values);
        }

        /// <summary>
        /// 增加一条记录，返回新记录的编号
        /// </summary>
        public static int Insert(Md md)
        {
            // Builds the statement without running it, then executes it through ExecuteInsert so
            // the new id, or 0 on failure, is returned.
            return clsSqlConn.ExecuteInsert(Insert(md, true), md.Values);
        }

        /// <summary>
        /// 增加语句，字段值为参数@p0起的md.Values，blSql为true时只返回语句
        /// </summary>
        public static string Insert(Md md, bool blSql)
        {
            Dictionary<string, object> fields = md.Fields;
            List<string> names = new List<string>();
            foreach (string key in fields.Keys)
            {
                // One placeholder is made per set field, in the order Fields lists them, and
                // md.Values follows the same order; four set fields give VALUES (@p0,@p1,@p2,@p3).
                names.Add("@p" + names.Count);
            }
            string strSql = "INSERT INTO " + TableName + " (" + string.Join(",", fields.Keys) + ") VALUES (" + string.Join(",", names) + ")";
            if (!blSql)
            {
                // Here the statement runs through ExecuteSql, and the SQL text, not a new id, is
                // returned.
                clsSqlConn.ExecuteSql(strSql, md.Values);
            }
            return strSql;
        }

        /// <summary>
        /// 修改已设置的字段，strWhere中的@p0起依次为values
        /// </summary>
        public static int Update(Md md, string strWhere, params object[] values)
        {
            // The WHERE values keep @p0 onward and set fields are numbered after them: values {5}
            // with Points=30 give SET Points=@p1 WHERE Uid=@p0.
            List<object> parameters = new List<object>(values);
            List<string> sets = new List<string>();
            foreach (KeyValuePair<string, object> field in md.Fields)
            {
                sets.Add(field.Key + "=@p" + parameters.Count);
                parameters.Add(field.Value);
            }
            return clsSqlConn.ExecuteSql("UPDATE " + TableName + " SET " + string.Join(",", sets) + " " + strWhere, parameters.ToArray());
        }

        /// <summary>
        /// 修改字段，strValue为SQL表达式
        /// </summary>
        public static void Update(string[] strField, string[] strValue, string strWhere)
        {
            clsService.UpdateTable(strField, strValue, strWhere, TableName, false);
        }

        public static int Delete(string strWhere, params object[] values)
        {
            // An empty strWhere leaves no WHERE clause, so every row is deleted.
            return clsSqlConn.ExecuteSql("DELETE FROM " + TableName + " " + strWhere, values);
        }
    }

    /// <summary>
    /// Each class only fixes T, and its table is the name after BL.
    /// </summary>
    public class BLAddr : BL<BLAddr> { }
    public class BLUserInfo : BL<BLUserInfo> { }
    public class BLCouponType : BL<BLCouponType> { }
    public class BLuseInt : BL<BLuseInt> { }
    public class BLdetailCoupon : BL<BLdetailCoupon> { }
    public class BLshopCoupon : BL<BLshopCoupon> { }
    public class BLdetailCart : BL<BLdetailCart> { }
    public class BLshopCart : BL<BLshopCart> { }
    public class BLIntegral : BL<BLIntegral> { }
    public class BLJifo : BL<BLJifo> { }
    public class BLPrepaid : BL<BLPrepaid> { }
    public class BLOnlinePay : BL<BLOnlinePay> { }
    public class BLpeiSong : BL<BLpeiSong> { }
    public class BLwebBase : BL<BLwebBase> { }
}
