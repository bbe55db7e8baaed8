/*
 * Integration tests for email activation. One test follows the mail sent from the activation page
 * to its link, then checks that the member is activated and that its Jifo rows are gone. The other
 * checks that wrong codes, a bad blforget value and visitors who are not logged in are turned away
 * with nothing changed.
 */
using System.Text;
using System.Text.RegularExpressions;

public class JifoTests
{
    /// <summary>
    /// Delivered mail is read as files from mail/new under MSHOP_RUN, with a default folder when
    /// that variable is unset.
    /// </summary>
    static readonly string Maildir = (Environment.GetEnvironmentVariable("MSHOP_RUN") ?? "/tmp/mshop") + "/mail/new";

    [Fact]
    public void ActivationMailIsSentAndItsLinkActivatesTheMember()
    {
        var me = Site.NewMember(isJifo: false, extra: "Mail=CONCAT('a+', Mail)");
        var site = new Site();
        site.Login(me.Name);
        Assert.Equal("/UserInfo/Nojifo.aspx", site.Path);
        Assert.Contains($"a+{me.Name}@shop.example", site.Html);
        Assert.Contains("alert('邮件发送成功,请注意查收！');", site.Post("butMail"));

        string mail = Directory.GetFiles(Maildir).Select(File.ReadAllText).Single(m => m.Contains($"To: a+{me.Name}@shop.example"));
        // The body after the first blank line is base64-encoded UTF-8 HTML.
        string html = Encoding.UTF8.GetString(Convert.FromBase64String(mail.Substring(mail.IndexOf("\n\n") + 2)));
        Assert.Contains("测试（a+" + me.Name + "@shop.example）您好", html);
        string link = Regex.Match(html, "href=\"http://127.0.0.1:8080(/UserInfo/jifo.aspx\\?[^\"]*)\"").Groups[1].Value;
        // The plus and at signs in the address must arrive URL-escaped in the link.
        Assert.Contains($"UserName=a%2b{me.Name}%40shop.example&jifo=", link);
        Assert.Contains("alert('您已经成功的激活了登录邮箱\\n点击回到会员首页！');location.href='../UserInfo/';", site.Get(link));
        Assert.Equal(true, Site.Scalar($"SELECT IsJifo FROM UserInfo WHERE Uid={me.Uid}"));
        Assert.Equal(0L, Site.Scalar($"SELECT COUNT(*) FROM Jifo WHERE UserId={me.Uid}"));
    }

    [Fact]
    public void WrongCodeBadBlforgetAndStrangersAreRefused()
    {
        var me = Site.NewMember(isJifo: false);
        Site.Exec($"INSERT INTO Jifo (UserId,Mail,Jifo,blForget) VALUES ({me.Uid},'{me.Name}@shop.example','right',0)");
        var site = new Site();
        site.Get("/UserInfo/Nojifo.aspx");
        Assert.Equal("/", site.Path);
        Assert.Contains("btnLogin", site.Html);
        foreach (string query in new[] { "jifo=wrong&blforget=0", "jifo=right&blforget=x", "jifo=wrong%5C&blforget=0" })
        {
            // A wrong code, a non-numeric blforget and a wrong code ending in a backslash all give
            // the same error and redirect.
            Assert.Contains("alert('参数错误！');location.href='../';", site.Get($"/UserInfo/jifo.aspx?UserName={me.Name}@shop.example&{query}"));
        }
        Assert.Equal(false, Site.Scalar($"SELECT IsJifo FROM UserInfo WHERE Uid={me.Uid}"));
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM Jifo WHERE UserId={me.Uid}"));
    }
}
