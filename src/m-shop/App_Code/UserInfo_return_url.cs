/*
 * Handles the return from an Alipay payment. GetRequestGet copies every query-string pair into a
 * SortedDictionary, which is passed with notify_id and sign to Com.Alipay.Notify.Verify. On
 * success, the user Uid is taken from the part of out_trade_no before the first '|'. chongzhi then
 * adds total_fee to that user's Money and records a Prepaid row in one transaction, after which
 * LitLx reports the amount and trade number. With no query string, or a failed check, only a plain
 * text message is written.
 */
using System;

using System.Collections.Specialized;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using mttShopBL;
using SengGuipin;

public class UserInfo_return_url : conn
{
    protected HtmlHead Head1;
    protected UserInfo_temp_top PageTop;
    protected UserInfo_temp_UserLeft PageLeft;
    protected Literal LitLx;
    protected HtmlForm Form1;
    protected UserInfo_temp_bottom PageBottom;

    clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        SortedDictionary<string, string> sPara = GetRequestGet();

        if (sPara.Count > 0)//判断是否有带返回参数
        {
            Com.Alipay.Notify aliNotify = new Com.Alipay.Notify();
            bool verifyResult = aliNotify.Verify(sPara, Request.QueryString["notify_id"], Request.QueryString["sign"]);
            if (verifyResult)//验证成功
            {
                string out_trade_no = Request.QueryString["out_trade_no"];
                string _trade_no = Request.QueryString["trade_no"];
                string _total_fee = Request.QueryString["total_fee"];
                string _subject = Request.QueryString["subject"];
                string _body = Request.QueryString["body"];
                string _buyer_email = Request.QueryString["buyer_email"];

                // For example, "25|abc" yields "25" as the user id, while a value without '|' is
                // used whole.
                string[] out_trade_nos = out_trade_no.Split('|');

                chongzhi(out_trade_nos[0], _total_fee, "支付宝在线充值：" + _body);
                LitLx.Text += "<div style=\"line24\">在线充值<font color=\"red\">" + _total_fee + "</font>元人民币成功<br /> 订单号：" + _trade_no + "</div>";
            }
            else//验证失败
            {
                Response.Write("验证失败");
            }
        }
        else
        {
            Response.Write("无返回参数");
        }
    }
    /// <summary>
    /// Ucode must be numeric, because it goes into the WHERE clause and through Convert.ToInt32.
    /// </summary>
    private void chongzhi(string Ucode, string Money, string body)
    {
        string[] strFeild = new string[1];
        string[] strValue = new string[1];
        strFeild[0] = "Money";
        // Passed as an expression so the database adds the paid amount to the current balance.
        strValue[0] = "Money + " + Money;
        string strWhere = " WHERE Uid=" + Ucode;
        string strSql = "";
        // Both generated statements are joined with '#' and later split back into one list entry
        // each.
        strSql += SengGuipin.clsService.UpdateTable(strFeild, strValue, strWhere, " UserInfo ", true) + "#";
        Md_Prepaid mp = new Md_Prepaid();
        mp.UserId = Convert.ToInt32(Ucode);
        // The user name comes from the session cookie, while the user id comes from the returned
        // order number.
        mp.UserName = cookie.CkeSession["UiUserName"];
        mp.Money = Convert.ToDouble(Money);
        mp.beizhu = body;
        strSql += BLPrepaid.Insert(mp, true);
        string strtmp = "";
        if (strSql.Length > 0)
        {
            string[] sArray = strSql.Split('#');
            List<string> sqlList = new List<string>();
            for (int i = 0; i < sArray.Length; i++)
            {
                sqlList.Add(sArray[i]);
                strtmp += sArray[i] + "<br />";
            }
            // Both statements run through ExecuteSqlTran with the Prepaid values; when it returns
            // 0, the statement text replaces LitLx.
            if (clsSqlConn.ExecuteSqlTran(sqlList, mp.Values) == 0)
            {
                LitLx.Text = strtmp;
            }
        }
    }
    public SortedDictionary<string, string> GetRequestGet()
    {
        int i = 0;
        SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();
        NameValueCollection coll;

        coll = Request.QueryString;

        String[] requestItem = coll.AllKeys;

        for (i = 0; i < requestItem.Length; i++)
        {
            // AllKeys lists each name once, and the indexer returns repeated values joined by
            // commas.
            sArray.Add(requestItem[i], Request.QueryString[requestItem[i]]);
        }

        return sArray;
    }
}
