// 替身（stand-in）：支付宝即时到账接口 Com.Alipay 的本机替身，不连接真正的支付宝。
// Service 生成带MD5签名、自动提交到网关地址（web.config 的 AlipayGateway）的表单；
// Notify 只在签名相符并且该网关对 notify_verify 回答 true 时才认为付款成功。
// 启动脚本不在网关地址上运行任何程序，所以平常任何返回都不算已付款。
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Com.Alipay
{
    public class Config
    {
        public static string Key = "";
        public static string Partner = "";
        public static string Seller_email = "";
        public static string Return_url = "";
        public static string Notify_url = "";

        internal static string Gateway
        {
            get { return ConfigurationManager.AppSettings["AlipayGateway"]; }
        }

        /// <summary>
        /// 去掉空值和 sign、sign_type 后，按参数名排序的 k=v&amp;k=v 加上 Key 的MD5
        /// </summary>
        internal static string Sign(SortedDictionary<string, string> para)
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, string> item in para)
            {
                if (item.Key != "sign" && item.Key != "sign_type" && !string.IsNullOrEmpty(item.Value))
                {
                    items.Add(item.Key + "=" + item.Value);
                }
            }
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(string.Join("&", items) + Key));
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }
    }

    public class Service
    {
        public string Create_direct_pay_by_user(SortedDictionary<string, string> sParaTemp)
        {
            SortedDictionary<string, string> para = new SortedDictionary<string, string>(sParaTemp);
            para["service"] = "create_direct_pay_by_user";
            para["partner"] = Config.Partner;
            para["seller_email"] = Config.Seller_email;
            para["return_url"] = Config.Return_url;
            para["notify_url"] = Config.Notify_url;
            para["_input_charset"] = "utf-8";
            StringBuilder html = new StringBuilder();
            html.Append("<form id=\"alipaysubmit\" name=\"alipaysubmit\" action=\"" + Config.Gateway + "?_input_charset=utf-8\" method=\"get\">");
            foreach (KeyValuePair<string, string> item in para)
            {
                if (!string.IsNullOrEmpty(item.Value))
                {
                    html.Append("<input type=\"hidden\" name=\"" + item.Key + "\" value=\"" + HttpUtility.HtmlAttributeEncode(item.Value) + "\"/>");
                }
            }
            html.Append("<input type=\"hidden\" name=\"sign\" value=\"" + Config.Sign(para) + "\"/>");
            html.Append("<input type=\"hidden\" name=\"sign_type\" value=\"MD5\"/>");
            html.Append("<input type=\"submit\" value=\"确认\"/></form>");
            html.Append("<script>document.forms['alipaysubmit'].submit();</script>");
            return html.ToString();
        }
    }

    public class Notify
    {
        public bool Verify(SortedDictionary<string, string> inputPara, string notify_id, string sign)
        {
            if (sign != Config.Sign(inputPara))
            {
                return false;
            }
            try
            {
                // The stub asks the gateway named by the AlipayGateway app setting, where the real
                // SDK asks Alipay's own notify_verify service, so here a payment counts only if
                // that configured address answers true.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Config.Gateway + "?service=notify_verify&partner="
                    + Uri.EscapeDataString(Config.Partner) + "&notify_id=" + Uri.EscapeDataString(notify_id ?? ""));
                request.Timeout = 5000;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd().Trim() == "true";
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
