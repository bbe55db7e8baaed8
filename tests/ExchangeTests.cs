/*
 * Integration tests for buying coupons with points on the member exchange page. They seed coupons
 * straight into the database, log a member in, tick coupons and press the buy button. They then
 * check the page text, the member's points, the useInt log and which coupon codes were handed out.
 */
using System.Text.RegularExpressions;

public class ExchangeTests
{
    // 在售的优惠券（到期时间最晚，排在第一页），带两张未分出的券号
    static int OnSale(string name, int buyInt)
    {
        int cid = Convert.ToInt32(Site.Scalar($"INSERT INTO shopCoupon (CouponName,CouponType,FaceValue,CountInt,buyInt,EndTime) "
            + $"VALUES ('{name}',1,20,5,{buyInt},DATE_ADD('2090-01-01', INTERVAL UNIX_TIMESTAMP() SECOND)); SELECT LAST_INSERT_ID()"));
        // Two unassigned codes, name-1 and name-2, of which a purchase should take the first.
        Site.Exec($"INSERT INTO detailCoupon (CpId,DCode) VALUES ({cid},'{name}-1'),({cid},'{name}-2')");
        return cid;
    }

    static string Tick(Site site, string name)
    {
        // Finds the first checkbox whose name ends in ChkSelect after the coupon's name in the
        // current page, then posts with that box set to on.
        string box = Regex.Match(site.Html.Substring(site.Html.IndexOf(name)), "name=\"([^\"]*ChkSelect)\"").Groups[1].Value;
        return site.Post("$" + box, new() { [box] = "on" });
    }

    [Fact]
    public void PointsBuyTwoCouponsInOneGo()
    {
        var me = Site.NewMember(extra: "Points=100");
        int a = OnSale("甲" + me.Name, 30), b = OnSale("乙" + me.Name, 40);
        var site = new Site();
        site.Login(me.Name);
        site.Get("/UserInfo/Exchange.aspx");
        Tick(site, "甲" + me.Name);
        // Coupons of 30 and 40 points show 70.00 together, and 100 minus 70 leaves 30.00.
        Assert.Contains("所需积分：70.00", Tick(site, "乙" + me.Name));
        string html = site.Post("btnBuy");
        Assert.Contains("您的积分：30.00", html);
        Assert.Equal(30m, Site.Scalar($"SELECT Points FROM UserInfo WHERE Uid={me.Uid}"));
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM useInt WHERE UserId={me.Uid} AND ExcId={a} AND Money=30 AND beizhu='兑换甲{me.Name}'"));
        foreach (var (cid, name) in new[] { (a, "甲"), (b, "乙") })
        {
            Assert.Equal($"{name}{me.Name}-1", Site.Scalar($"SELECT DCode FROM detailCoupon WHERE CpId={cid} AND UserId={me.Uid} AND UserName='{me.Name}' AND BuyTime IS NOT NULL"));
            Assert.Equal(1, Site.Scalar($"SELECT byNum FROM shopCoupon WHERE Cid={cid}"));
        }
        Assert.Contains($"甲{me.Name}-1", site.Get("/UserInfo/myExc.aspx"));
        Assert.Contains($"兑换乙{me.Name}", site.Get("/UserInfo/ExcList.aspx"));
    }

    [Fact]
    public void NothingTickedOrTooFewPointsIsRefused()
    {
        var me = Site.NewMember(extra: "Points=10");
        OnSale("丙" + me.Name, 30);
        var site = new Site();
        site.Login(me.Name);
        site.Get("/UserInfo/Exchange.aspx");
        Assert.Contains("alert('您尚未选择需要兑换的产品！');", site.Post("btnBuy"));
        Tick(site, "丙" + me.Name);
        // 10 points against a 30-point coupon is refused, with nothing deducted or logged.
        Assert.Contains("alert('您的剩余积分不够！');", site.Post("btnBuy"));
        Assert.Equal(10m, Site.Scalar($"SELECT Points FROM UserInfo WHERE Uid={me.Uid}"));
        Assert.Equal(0L, Site.Scalar($"SELECT COUNT(*) FROM useInt WHERE UserId={me.Uid}"));
    }
}
