/// <summary>
/// Logs a fresh member in through the real login form. The right password follows the redirect to
/// /UserInfo/ and shows the member home with its menu item marked on. A wrong or empty password
/// keeps the login button on the page with its own alert.
/// </summary>
public class LoginTests
{
    [Fact]
    public void RightPasswordLandsOnMemberHomeWithMenu()
    {
        var member = Site.NewMember();
        var site = new Site();
        string html = site.Login(member.Name);
        Assert.Equal("/UserInfo/", site.Path);
        Assert.Contains("欢迎来到会员中心", html);
        Assert.Contains("<li class=\"on\"><b><a href=\"/UserInfo/Default.aspx\">会员首页</a></b></li>", html);
        Assert.Contains("/UserInfo/shopCart.aspx", html);
    }

    [Fact]
    public void WrongOrEmptyPasswordStaysOnLoginPage()
    {
        var member = Site.NewMember();
        var site = new Site();
        string html = site.Login(member.Name, "wrong-password");
        Assert.Contains("alert('用户名或密码错误！')", html);
        Assert.Contains("btnLogin", html);
        html = site.Login(member.Name, "");
        Assert.Contains("alert('请输入用户名和密码！')", html);
    }
}
