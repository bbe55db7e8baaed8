/*
 * Sends alert, redirect and confirm scripts to the page handling the current request, passing
 * every message through JsText so it fits inside a single-quoted JavaScript string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SengGuipin
{
    /// <summary>
    /// 向浏览器输出脚本
    /// </summary>
    public class clsJavaScript
    {
        public static void Show(string msg)
        {
            Register("alert('" + JsText(msg) + "');");
        }

        public static void ShowAndRedirect(string msg, string url)
        {
            Register("alert('" + JsText(msg) + "');location.href='" + JsText(url) + "';");
        }

        /// <summary>
        /// 点击控件时先弹出确认框
        /// </summary>
        public static void ShowConfirm(WebControl control, string msg)
        {
            control.Attributes["onclick"] = "return confirm('" + JsText(msg) + "');";
        }

        private static string JsText(string msg)
        {
            // Escapes single quotes, drops carriage returns and turns line feeds into \n escapes,
            // so a'b followed by CRLF and c becomes a\'b\nc.
            return msg.Replace("'", "\\'").Replace("\r", "").Replace("\n", "\\n");
        }

        private static void Register(string script)
        {
            // The current handler must be a Page, or this cast throws.
            Page page = (Page)HttpContext.Current.Handler;
            // A fresh key on each call keeps several messages in one request from replacing one
            // another.
            string key = "clsJavaScript" + Guid.NewGuid().ToString("N");
            if (ScriptManager.GetCurrent(page) != null)
            {
                ScriptManager.RegisterStartupScript(page, page.GetType(), key, script, true);
            }
            else
            {
                page.ClientScript.RegisterStartupScript(page.GetType(), key, script, true);
            }
        }
    }
}
