/// <summary>
/// Checks the member-centre list pages against rows written straight into the database. Each list
/// must show only the logged-in member's records. The points pager must move between pages and keep
/// the chosen page across a fresh request. The coupon page must render face value and remaining
/// balance according to coupon type.
/// </summary>
public class ListTests
{
    [Fact]
    public void EachListShowsOnlyTheMembersOwnRows()
    {
        var me = Site.NewMember();
        var other = Site.NewMember();
        // The coupon's name carries only this member's name, so the shared coupon cannot put the
        // other member's name on any page.
        int cid = Site.Coupon("券" + me.Name, 1, "20");
        foreach (var m in new[] { me, other })
        {
            Site.Exec($"INSERT INTO Prepaid (UserId,UserName,Money,beizhu) VALUES ({m.Uid},'{m.Name}',88,'充值{m.Name}')");
            Site.Exec($"INSERT INTO Integral (UserId,UserName,Money,beizhu) VALUES ({m.Uid},'{m.Name}',5,'积分{m.Name}')");
            Site.Exec($"INSERT INTO useInt (UserId,UserName,ExcId,Money,beizhu) VALUES ({m.Uid},'{m.Name}',{cid},30,'兑换{m.Name}')");
            Site.Exec($"INSERT INTO detailCoupon (CpId,DCode,UserId,UserName) VALUES ({cid},'D{m.Name}',{m.Uid},'{m.Name}')");
        }
        var site = new Site();
        site.Login(me.Name);
        // Each pair is a page and the note prefix its rows were given above; myExc shows the
        // coupon code instead, which was written as D plus the name.
        foreach (var (page, row) in new[] { ("PrepaidList", "充值"), ("PointsList", "积分"), ("ExcList", "兑换"), ("myExc", "D") })
        {
            string html = site.Get($"/UserInfo/{page}.aspx");
            Assert.Contains(row + me.Name, html);
            Assert.DoesNotContain(other.Name, html);
        }
    }

    [Fact]
    public void PagerMovesToNextPageAndBackAndRemembersThePage()
    {
        var me = Site.NewMember();
        // seq_1_to_20 yields the values 1 to 20, giving twenty point records whose notes carry
        // their number.
        Site.Exec($"INSERT INTO Integral (UserId,UserName,Money,beizhu) SELECT {me.Uid},'{me.Name}',seq,concat('记录',seq,'号') FROM seq_1_to_20");
        var site = new Site();
        site.Login(me.Name);
        string html = site.Get("/UserInfo/PointsList.aspx");
        Assert.Contains("共 20 条记录　第 1/2 页", html);
        Assert.Contains("记录20号", html);
        // The first page holds the highest numbers, so record 20 is on it and record 2 is not.
        Assert.DoesNotContain("记录2号", html);
        html = site.Post("$FenYe1$btnNext");
        Assert.Contains("第 2/2 页", html);
        Assert.Contains("记录2号", html);
        Assert.DoesNotContain("记录20号", html);
        // A plain GET after the postback still shows page 2, so the chosen page outlives the
        // postback.
        Assert.Contains("第 2/2 页", site.Get("/UserInfo/PointsList.aspx"));
        html = site.Post("$FenYe1$btnPrev");
        Assert.Contains("第 1/2 页", html);
        Assert.Contains("记录20号", html);
    }

    [Fact]
    public void MyCouponsShowFaceValueAndBalanceByType()
    {
        var me = Site.NewMember();
        int reach = Site.Coupon("满减" + me.Name, 0, "0"), cash = Site.Coupon("现金" + me.Name, 1, "20"), rate = Site.Coupon("折扣" + me.Name, 2, "0.85");
        Site.Exec($"INSERT INTO CouponType VALUES ({reach},100,10),({reach},200,30)");
        Site.Exec($"INSERT INTO detailCoupon (CpId,DCode,UserId,surplus) VALUES ({reach},'R{me.Name}',{me.Uid},-1),({cash},'C{me.Name}',{me.Uid},-1),"
            + $"({cash},'H{me.Name}',{me.Uid},5.5),({rate},'Z{me.Name}',{me.Uid},0)");
        var site = new Site();
        site.Login(me.Name);
        // Whitespace is stripped so the cell markup can be matched as one unbroken string.
        string html = System.Text.RegularExpressions.Regex.Replace(site.Get("/UserInfo/myExc.aspx"), "\\s+", "");
        // A type-0 coupon lists its CouponType thresholds and shows surplus -1 as unused. A type-1
        // coupon shows its face value, then the face value again at -1 or the surplus otherwise.
        // The type-2 value 0.85 appears as 8.5, and surplus 0 shows as used.
        Assert.Contains($"R{me.Name}</td><td><p>满100.00送10.00</p><p>满200.00送30.00</p></td><td>未使用</td>", html);
        Assert.Contains($"C{me.Name}</td><td>20.00</td><td>20.00</td>", html);
        Assert.Contains($"H{me.Name}</td><td>20.00</td><td>5.50</td>", html);
        Assert.Contains($"Z{me.Name}</td><td>8.5折</td><td>已使用</td>", html);
    }
}
