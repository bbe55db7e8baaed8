/*
 * Exercises the profile and address-book pages by posting their forms, then reading the UserInfo
 * and Addr tables directly. A saved profile is checked field by field and by logging in with the
 * new password. Refused edits must leave stored values as they were. The address tests add,
 * select, edit and delete entries through DataGrid postbacks, and check that another member starts
 * with an empty form.
 */
using System.Text.RegularExpressions;

public class ProfileTests
{
    [Fact]
    public void ProfileSavesAndRefusesBadDateAndShortPassword()
    {
        var me = Site.NewMember();
        var site = new Site();
        site.Login(me.Name);
        string html = site.Get("/UserInfo/upUser.aspx");
        Assert.Contains("普通会员", html);
        html = site.Post("BtnArchive", new() { ["txtBirthday"] = "1990-5-6", ["txtMobile"] = "13800000000", ["DropSex"] = "女", ["txtUpwd"] = "newpass1 " });
        Assert.Contains("alert('资料修改成功!');location.href='upUser.aspx';", html);
        // The birthday is stored padded as 1990-05-06 and the password is hashed without its
        // trailing space, yet the login below, typed with the space, still succeeds.
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM UserInfo WHERE Uid={me.Uid} AND Birthday='1990-05-06' AND Mobile='13800000000' AND Sex='女' AND Upwd=MD5('newpass1')"));
        var again = new Site();
        again.Login(me.Name, "newpass1 ");
        Assert.Equal("/UserInfo/", again.Path);

        site.Get("/UserInfo/upUser.aspx");
        html = site.Post("BtnArchive", new() { ["txtBirthday"] = "不是日期", ["txtMobile"] = "139" });
        Assert.Contains("alert('出生时期格式错误！');", html);
        html = site.Post("BtnArchive", new() { ["txtBirthday"] = "", ["txtMobile"] = "139", ["txtUpwd"] = "12345" });
        Assert.Contains("alert('密码长必须大于6\\n不修改请留空');", html);
        // Mobile still holds the value saved earlier, so neither refused post wrote anything.
        Assert.Equal("13800000000", Site.Scalar($"SELECT Mobile FROM UserInfo WHERE Uid={me.Uid}"));
    }

    /// <summary>
    /// Address form values shared by the tests; the uses that override fields copy it first, and
    /// Post only reads the fields it is given.
    /// </summary>
    static readonly Dictionary<string, string> Address = new()
    {
        ["txtAUserName"] = "张三", ["DropAsheng"] = "广东省", ["DropAcity"] = "广州市", ["txtAadd"] = "天河路1号",
        ["txtAcode"] = "510000", ["txtAtel"] = "020-1234", ["txtAmobile"] = "13900000000"
    };

    [Fact]
    public void AddressBookAddsSelectsEditsAndDeletes()
    {
        var me = Site.NewMember();
        var site = new Site();
        site.Login(me.Name);
        site.Get("/UserInfo/AddrList.aspx");
        string html = site.Post("BtnInsert", Address);
        Assert.Contains("广东省广州市-天河路1号", html);
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM Addr WHERE UserId={me.Uid} AND AUserName='张三' AND Asheng='广东省' AND Acity='广州市' AND Amobile='13900000000'"));

        site.Post("BtnInsert", new(Address) { ["txtAUserName"] = "李四", ["txtAadd"] = "中山路2号", ["txtAtel"] = "", ["txtAcode"] = "" });
        // With tel and postcode left empty, no input may be filled with an encoded &nbsp;.
        Assert.DoesNotContain("value=\"&amp;nbsp;\"", site.Html);
        // The second DataGrid postback link on the page belongs to the first address entered, as
        // the assertions below confirm.
        string older = Regex.Matches(site.Html, "__doPostBack\\(&#39;(DataGrid1\\$[^&]+)&#39;")[1].Groups[1].Value;
        html = site.Post("$" + older);
        Assert.Contains("value=\"张三\"", html);
        Assert.Contains("value=\"天河路1号\"", html);
        // A plain GET still shows the selected entry, so the selection is kept between requests.
        Assert.Contains("value=\"张三\"", site.Get("/UserInfo/AddrList.aspx"));

        // Only the street is overridden; the other fields come from the selected entry already on
        // the page.
        site.Post("BtnEdit", new() { ["txtAadd"] = "天河路9号" });
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM Addr WHERE UserId={me.Uid} AND AUserName='张三' AND Aadd='天河路9号'"));
        Assert.Contains("onclick=\"return confirm(&#39;确认删除！&#39;);\"", site.Html);
        site.Post("BtnDelete");
        Assert.Equal(0L, Site.Scalar($"SELECT COUNT(*) FROM Addr WHERE UserId={me.Uid} AND AUserName='张三'"));
        // Of the two entries, only the second one remains.
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM Addr WHERE UserId={me.Uid}"));

        var other = Site.NewMember();
        var otherSite = new Site();
        otherSite.Login(other.Name);
        // A member without addresses gets an empty province field.
        Assert.Contains("<input name=\"DropAsheng\" value=\"\" />", otherSite.Get("/UserInfo/AddrList.aspx"));
    }

    [Fact]
    public void AddressWithAnEmptyFieldIsRefused()
    {
        var me = Site.NewMember();
        var site = new Site();
        site.Login(me.Name);
        foreach (var (field, message) in new[] { ("txtAUserName", "请输入收货人姓名！"), ("txtAmobile", "请输入联系手机！"), ("txtAadd", "请输入详细街道！") })
        {
            // Reloaded every round, because each Post replaces Html with the alert response, and
            // the next post must come from the form.
            site.Get("/UserInfo/AddrList.aspx");
            Assert.Contains($"alert('{message}');", site.Post("BtnInsert", new(Address) { [field] = "" }));
        }
        Assert.Equal(0L, Site.Scalar($"SELECT COUNT(*) FROM Addr WHERE UserId={me.Uid}"));
    }
}
