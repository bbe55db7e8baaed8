/*
 * Stores member values in the current request's Session, not in browser cookies.
 */
using System;
using System.Web;

namespace SengGuipin
{
    /// <summary>
    /// 会员的驻留值，保存在服务器端的Session中
    /// </summary>
    public class clsCookie
    {
        public clsCkeSession CkeSession = new clsCkeSession();

        public void AddCkeSession(string key, string value)
        {
            HttpContext.Current.Session[key] = value;
        }
    }

    public class clsCkeSession
    {
        public string this[string key]
        {
            // A missing key, or a stored value that is not a string, reads as null.
            get { return HttpContext.Current.Session[key] as string; }
        }
    }
}
