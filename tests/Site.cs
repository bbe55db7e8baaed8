/*
 * Acts as browser and database client for the tests. An instance keeps cookies, so a login holds
 * across its requests, and it remembers the last page's HTML and path. Post rebuilds the WebForms
 * form from that HTML, so it must follow a Get or Post of the page holding the form. The static
 * helpers create members and coupons with direct SQL and read results back, opening one connection
 * per call.
 */
using System.Net;
using System.Text.RegularExpressions;
using MySqlConnector;

// 测试助手：带Cookie访问网站，按页面上的字段回发WebForms表单；直接读写数据库
public class Site
{
    public const string Url = "http://127.0.0.1:8080";
    public const string ConnString = "Server=127.0.0.1;Database=mshop;Uid=mshop;Pwd=mshop;CharSet=utf8mb4;SslMode=None";
    /// <summary>
    /// The cookie container carries the session between requests; each request may take up to three
    /// minutes.
    /// </summary>
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) };
    /// <summary>
    /// Every Get and Post overwrites Html and Path, and the next Post and Link read them.
    /// </summary>
    public string Html = "";
    public string Path = "";

    public string Get(string path)
    {
        var response = client.GetAsync(Url + path).Result;
        // HttpClient follows redirects, so Path is the final page, as the login test's /UserInfo/
        // shows.
        Path = response.RequestMessage.RequestUri.AbsolutePath;
        return Html = response.Content.ReadAsStringAsync().Result;
    }

    // 回发当前页面：页面上的 input/select 的值，加上 fields；button 是要点击的按钮名，或 "$target" 形式的 __EVENTTARGET
    public string Post(string button, Dictionary<string, string> fields = null)
    {
        var form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
        {
            string type = Attr(input.Value, "type"), name = Attr(input.Value, "name");
            // Nameless inputs, submit and image buttons and unchecked checkboxes are skipped; a
            // checked box without a value sends on.
            if (name == null || type == "submit" || type == "image" || (type == "checkbox" && !input.Value.Contains("checked"))) continue;
            form[WebUtility.HtmlDecode(name)] = WebUtility.HtmlDecode(Attr(input.Value, "value") ?? (type == "checkbox" ? "on" : ""));
        }
        foreach (Match select in Regex.Matches(Html, "<select[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            // Each select sends its selected option, or its first option when none is marked.
            var option = Regex.Match(select.Groups[1].Value, "<option[^>]*selected[^>]*>");
            if (!option.Success) option = Regex.Match(select.Groups[1].Value, "<option[^>]*>");
            if (option.Success) form[Attr(select.Value, "name")] = WebUtility.HtmlDecode(Attr(option.Value, "value"));
        }
        // A leading $ posts a link postback through __EVENTTARGET; otherwise the named submit
        // button is sent with value x.
        if (button.StartsWith("$"))
        {
            form["__EVENTTARGET"] = button.Substring(1);
        }
        else
        {
            form[button] = "x";
        }
        // Extra fields override the page values, so tests change only what they name.
        foreach (var field in fields ?? new Dictionary<string, string>()) form[field.Key] = field.Value;
        string action = WebUtility.HtmlDecode(Attr(Regex.Match(Html, "<form[^>]*>").Value, "action"));
        // Relative actions resolve against the current page's folder: with Path /UserInfo/pay.aspx
        // and action ./pay.aspx, the post goes to /UserInfo/pay.aspx.
        string dir = Path.Substring(0, Path.LastIndexOf('/') + 1);
        var response = client.PostAsync(Url + (action.StartsWith("/") ? "" : dir) + action.TrimStart('.', '/'), new FormUrlEncodedContent(form)).Result;
        Path = response.RequestMessage.RequestUri.AbsolutePath;
        return Html = response.Content.ReadAsStringAsync().Result;
    }

    // 在 after 之后第一个文字为 text 的回发链接，作为 Post 的 button
    public string Link(string after, string text)
    {
        // Searches from the first occurrence of after, so the link found follows that text. The
        // markup must be a __doPostBack with an empty argument whose link text is exactly text.
        var m = Regex.Match(Html.Substring(Html.IndexOf(after)), "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + text + "<");
        return "$" + m.Groups[1].Value;
    }

    static string Attr(string tag, string name)
    {
        // Matches only double-quoted attributes preceded by whitespace; an absent attribute gives
        // null.
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : null;
    }

    // 新会员：返回 Uid 和 用户名；密码为 123456
    public static (int Uid, string Name) NewMember(bool isJifo = true, string extra = "")
    {
        // t plus 12 hex digits gives each member a unique name across runs.
        string name = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
        Exec($"INSERT INTO UserInfo (UserName, Upwd, Mail, NikName, IsJifo) VALUES ('{name}', MD5('123456'), '{name}@shop.example', '测试', {(isJifo ? 1 : 0)})");
        int uid = Convert.ToInt32(Scalar($"SELECT Uid FROM UserInfo WHERE UserName='{name}'"));
        // extra is a raw SET clause such as Money=5.
        if (extra != "") Exec($"UPDATE UserInfo SET {extra} WHERE Uid={uid}");
        return (uid, name);
    }

    // 新优惠券（到期时间2030-01-01）：返回 Cid
    public static int Coupon(string name, int type, string faceValue) =>
        Convert.ToInt32(Scalar($"INSERT INTO shopCoupon (CouponName,CouponType,FaceValue,CountInt,buyInt,EndTime) VALUES ('{name}',{type},{faceValue},10,30,'2030-01-01'); SELECT LAST_INSERT_ID()"));

    public string Login(string name, string password = "123456")
    {
        // Loads the home page first, so the login form and its hidden fields are in Html for Post.
        Get("/");
        return Post("btnLogin", new() { ["txtUserName"] = name, ["txtUpwd"] = password });
    }

    public static int Exec(string sql)
    {
        using var con = new MySqlConnection(ConnString);
        con.Open();
        return new MySqlCommand(sql, con).ExecuteNonQuery();
    }

    /// <summary>
    /// Returns the first column of the first row with its database type, which is why tests compare
    /// counts to long and money to decimal. When an INSERT precedes SELECT LAST_INSERT_ID() in one
    /// command, the new id is returned.
    /// </summary>
    public static object Scalar(string sql)
    {
        using var con = new MySqlConnection(ConnString);
        con.Open();
        return new MySqlCommand(sql, con).ExecuteScalar();
    }
}
