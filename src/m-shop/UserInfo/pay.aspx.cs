/*
 * Starts an online top-up through Alipay. The member enters an amount and a note. btnBuy_Click
 * checks that the amount parses as a number and loads merchant settings from the online pay table,
 * falling back to fixed values when none are stored. It then fills the static Config, builds the
 * sorted parameter set and writes the HTML returned by the Alipay service into the response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SengGuipin;
using mttShopBL;
using System.Collections.Generic;
using Com.Alipay;

public partial class UserInfo_pay : conn
{
    clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        PageLeft.pageType = 3;//显示定单中心

        if (!IsPostBack)
        {
            Litpay.Text = tempSplit("pay.htm");
        }
    }

    protected void btnBuy_Click(object sender, EventArgs e)
    {
        try
        {
            // Only a parse check; the trimmed original text is what is sent as total_fee.
            Convert.ToDouble(txtMoney.Text);
        }
        catch
        {
            clsJavaScript.Show("输入的金额不正确！");
            return;
        }
        //支付宝

        string ID = "";
        string Email = "";
        string pwd = "";
        DataTable dt = BLOnlinePay.getDtb("GetAliPay", "", "payNo,payId,payPwd");
        // If the lookup returns no table, nothing is sent.
        if (dt == null)
        {
            return;
        }
        if (dt.Rows.Count > 0)
        {
            ID = dt.Rows[0]["payId"].ToString();
            Email = dt.Rows[0]["payNo"].ToString();
            pwd = dt.Rows[0]["payPwd"].ToString();
        }
        // An empty payId, including when no row exists, selects the fixed settings.
        if (ID == "" || ID == null)
        {
            Config.Key = "YOUR_ALIPAY_KEY";//("安全校验码由数字和字母组成的32位字符串");
            Config.Partner = "YOUR_ALIPAY_PARTNER_ID";//("合作身份（PartnerID）：2088开头长度为16位纯数字的合作身份者(https://www.alipay.com)");
            Config.Seller_email = "seller@shop.example";//("支付宝账号");
        }
        else
        {
            Config.Key = pwd;
            Config.Partner = ID;
            Config.Seller_email = Email;
        }
        // Config is set through static members, so each request overwrites the values for the
        // whole application.
        Config.Return_url = "http://" + Request.Url.Authority + "/UserInfo/return_url.aspx";//("付完款后跳转的页面，响应接口无法将处理结果返回到客户端。requestDispatcher.forward也不能处理。");
        Config.Notify_url = "http://" + Request.Url.Authority + "/UserInfo/";//("服务器异步通知页面路径");

        // Joins the user id with a timestamp to the second, e.g. user 42 gives "42|" followed by
        // 14 digits.
        string out_trade_no = cookie.CkeSession["UiUid"] + "|" + DateTime.Now.ToString("yyyyMMddHHmmss");//("请与贵网站订单系统中的唯一订单号匹配");
        string subject = "支付宝在线充值";
        string body = clsCommon.FilterHTML(txtbeizhu.Text);
        string total_fee = txtMoney.Text.Trim();

        //注意！
        //若要使用网银直连，并且财付通为直连商户，必须使用PC网银支付宝提供的银行简码
        string paymethod = "";//("bankPay或directPay");
        string defaultbank = "";//("符合规范的银行简码，邮箱为CMBCHINA，具体参见接口文档-银行列表！defaultbank和paymethod必须搭配使用");
        string anti_phishing_key = "";//("防钓鱼时间戳");
        string exter_invoke_ip = "";//("防钓鱼IP地址");
        string extra_common_param = "";//("如果你的订单data存储过程（或者data查询语句）中还需要用到外部的变量，可以放到这个参数中，支付宝会在退款通知时带回。");

        string buyer_email = "";
        string royalty_type = "";
        string royalty_parameters = "";

        // The keys stay in sorted order, and parameters with empty values are still added.
        SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();
        sParaTemp.Add("payment_type", "1");
        sParaTemp.Add("show_url", "http://" + Request.Url.Authority + "/");
        sParaTemp.Add("out_trade_no", out_trade_no);
        sParaTemp.Add("subject", subject);
        sParaTemp.Add("body", body);
        sParaTemp.Add("total_fee", total_fee);

        sParaTemp.Add("paymethod", paymethod);
        sParaTemp.Add("defaultbank", defaultbank);
        sParaTemp.Add("anti_phishing_key", anti_phishing_key);
        sParaTemp.Add("exter_invoke_ip", exter_invoke_ip);
        sParaTemp.Add("extra_common_param", extra_common_param);

        sParaTemp.Add("buyer_email", buyer_email);
        sParaTemp.Add("royalty_type", royalty_type);
        sParaTemp.Add("royalty_parameters", royalty_parameters);

        Service aliService = new Service();
        string sHtmlText = aliService.Create_direct_pay_by_user(sParaTemp);

        // The service's HTML is written straight into the page response.
        Response.Write(sHtmlText);
        //结束
    }
}
