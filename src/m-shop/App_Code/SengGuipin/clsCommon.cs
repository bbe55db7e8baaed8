/*
 * Small static helpers shared by the pages: counting rows, stripping tags, formatting dates,
 * hashing passwords and sending mail. Only CountTable touches the database.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace SengGuipin
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public class clsCommon
    {
        /// <summary>
        /// 统计表中的记录数
        /// </summary>
        public static string CountTable(string strName, string tableName, string strWhere, string field)
        {
            DataTable dt = clsSqlConn.GetDataTable("SELECT COUNT(" + field + ") FROM " + tableName + " " + strWhere);
            // A failed query comes back from GetDataTable as null and is reported as "0" instead
            // of throwing.
            return dt == null ? "0" : dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// 去掉HTML标记
        /// </summary>
        public static string FilterHTML(string str)
        {
            if (str == null)
            {
                return "";
            }
            // Removes each run from < to the next >, so "<b>hi</b>" becomes "hi"; a < with no
            // closing > stays in the text.
            return Regex.Replace(str, "<[^>]*>", "");
        }

        public static string strDate(DateTime dt)
        {
            return dt.ToString("yyyy-MM-dd");
        }

        public static string strMd5(string str)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            // Yields 32 lower-case hex digits of the UTF-8 bytes, the form login compares stored
            // passwords against.
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        /// <summary>
        /// 发送HTML邮件
        /// </summary>
        public static void SendSMTPEMail(string strSmtpServer, string strFrom, string strFromPass, string strto, string strSubject, string strBody)
        {
            // Port 25 is fixed, and any failure from Send reaches the caller.
            SmtpClient client = new SmtpClient(strSmtpServer, 25);
            client.Credentials = new NetworkCredential(strFrom, strFromPass);
            MailMessage message = new MailMessage(strFrom, strto, strSubject, strBody);
            message.SubjectEncoding = Encoding.UTF8;
            message.BodyEncoding = Encoding.UTF8;
            message.IsBodyHtml = true;
            client.Send(message);
        }
    }
}
