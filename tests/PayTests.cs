/*
 * Drives the online recharge flow. Posting an amount makes the page answer with a hidden form for
 * the payment gateway, whose fields are read back and re-signed with the same MD5 rule. The return
 * test then builds a signed gateway reply by hand. The balance must move only when the signature
 * matches and the gateway, played by a local HttpListener, confirms the notify id.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

public class PayTests
{
    // 替身的签名规则：去掉空值和 sign、sign_type，按名排序的 k=v&k=v 加上 Key 的MD5
    static string Sign(IDictionary<string, string> para, string key = "YOUR_ALIPAY_KEY") =>
        Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(string.Join("&", para.Where(p => p.Key != "sign" && p.Key != "sign_type" && p.Value != "")
            .OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value)) + key))).ToLower();

    /// <summary>
    /// Opens the recharge page first so Post has its form fields, then submits the amount with a
    /// note. Returns the hidden inputs of the response's first form as name to decoded value; the
    /// pattern matches only inputs written as type, name, value with a self-closing slash.
    /// </summary>
    static Dictionary<string, string> Recharge(Site site, string money)
    {
        site.Get("/UserInfo/pay.aspx");
        string html = site.Post("btnBuy", new() { ["txtMoney"] = money, ["txtbeizhu"] = "测试充值" });
        return Regex.Matches(html.Substring(0, html.IndexOf("</form>")), "<input type=\"hidden\" name=\"([^\"]*)\" value=\"([^\"]*)\"/>")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
    }

    [Fact]
    public void RechargeFormIsSignedForTheAmount()
    {
        var me = Site.NewMember();
        var site = new Site();
        site.Login(me.Name);
        site.Get("/UserInfo/pay.aspx");
        Assert.Contains("在线充值说明", site.Html);
        // A non-numeric amount is refused with an alert instead of a gateway form.
        Assert.Contains("alert('输入的金额不正确！');", site.Post("btnBuy", new() { ["txtMoney"] = "十元" }));
        var form = Recharge(site, "50");
        Assert.Contains("action=\"http://127.0.0.1:8091/gateway.do", site.Html);
        Assert.Equal("50", form["total_fee"]);
        Assert.StartsWith(me.Uid + "|", form["out_trade_no"]);
        Assert.Equal("测试充值", form["body"]);
        Assert.Equal("YOUR_ALIPAY_PARTNER_ID", form["partner"]);
        Assert.Equal("seller@shop.example", form["seller_email"]);
        // Recomputing the signature over the received fields shows the page signed exactly what it
        // sent, the amount included.
        Assert.Equal(Sign(form), form["sign"]);
    }

    [Fact]
    public void ReturnIsCreditedOnlyWhenSignedAndConfirmed()
    {
        var me = Site.NewMember(extra: "Money=5");
        var site = new Site();
        site.Login(me.Name);
        Recharge(site, "50");
        var ret = new Dictionary<string, string>
        {
            ["out_trade_no"] = me.Uid + "|20261210", ["trade_no"] = "T" + me.Name, ["total_fee"] = "50.00",
            ["subject"] = "支付宝在线充值", ["body"] = "测试#1", ["notify_id"] = "N" + me.Name, ["trade_status"] = "TRADE_SUCCESS"
        };
        ret["sign"] = Sign(ret);
        ret["sign_type"] = "MD5";
        // Values are escaped, but total_fee needs no escaping, so the Replace below can swap it
        // directly in the query text.
        string query = "/UserInfo/return_url.aspx?" + string.Join("&", ret.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));

        Assert.Contains("无返回参数", site.Get("/UserInfo/return_url.aspx"));
        Assert.Contains("验证失败", site.Get(query.Replace("total_fee=50.00", "total_fee=5000.00")));
        // Correctly signed yet refused, because nothing listens on the gateway address to confirm
        // the notify id; the balance stays at 5.
        Assert.Contains("验证失败", site.Get(query));
        Assert.Equal(5m, Site.Scalar($"SELECT Money FROM UserInfo WHERE Uid={me.Uid}"));

        using var gateway = new HttpListener();
        gateway.Prefixes.Add("http://127.0.0.1:8091/");
        gateway.Start();
        // Answers a single request, replying true only when the site asks notify_verify for this
        // partner and notify id.
        gateway.GetContextAsync().ContinueWith(t =>
        {
            var q = t.Result.Request.QueryString;
            bool ok = q["service"] == "notify_verify" && q["partner"] == "YOUR_ALIPAY_PARTNER_ID" && q["notify_id"] == "N" + me.Name;
            using (var w = new StreamWriter(t.Result.Response.OutputStream)) w.Write(ok ? "true" : "false");
        });
        string html = new Site().Get(query); // 会话已过期：充值给订单号里的会员
        Assert.Contains("在线充值<font color=\"red\">50.00</font>元人民币成功", html);
        // The 5 already in the account plus the 50.00 returned gives 55.
        Assert.Equal(55m, Site.Scalar($"SELECT Money FROM UserInfo WHERE Uid={me.Uid}"));
        // The Prepaid note joins the subject and the body.
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM Prepaid WHERE UserId={me.Uid} AND Money=50 AND beizhu='支付宝在线充值：测试#1'"));
        Assert.Contains("支付宝在线充值：测试#1", site.Get("/UserInfo/PrepaidList.aspx"));
    }
}
