/// <summary>
/// Runs the shopping flow for a member who pays 0.9 of the original price. Favourites go into the
/// cart, cart lines change, and coupons and freight set the amount. Paying debits the balance, and
/// a shipped order is confirmed for points. Shopper builds each case in the database and logs in,
/// while ToCart and SetNum drive the favourites and cart pages. Assertions compare rendered totals
/// with table rows, and each test creates its own members and products.
/// </summary>
public class ShopTests
{
    // VIP会员（价格系数0.90），余额1000，广东省的收货地址，收藏两件商品（原价100赠5积分、原价50赠3积分）
    static (int Uid, string Name, int A, int B, Site Site) Shopper(string money = "1000")
    {
        // HeadFlag '22' gives this member 0.9 of the original price, as the favourites page shows
        // 90.00 for 100; the money argument becomes the starting balance.
        var me = Site.NewMember(extra: $"HeadFlag='22', Money={money}");
        // Product A costs 100 and gives 5 points, product B costs 50 and gives 3; each id is read
        // back in the same command as its insert.
        int a = Convert.ToInt32(Site.Scalar($"INSERT INTO proInfo (proTitle,oldPrice,Integral) VALUES ('甲{me.Name}',100,5); SELECT LAST_INSERT_ID()"));
        int b = Convert.ToInt32(Site.Scalar($"INSERT INTO proInfo (proTitle,oldPrice,Integral) VALUES ('乙{me.Name}',50,3); SELECT LAST_INSERT_ID()"));
        // proSc holds the favourites as ids wrapped in commas.
        Site.Exec($"UPDATE UserInfo SET proSc=',{a},{b},' WHERE Uid={me.Uid}");
        Site.Exec($"INSERT INTO Addr (UserId,AUserName,Amobile,Asheng,Acity,Aadd) VALUES ({me.Uid},'王五','137','广东省','深圳市','深南路1号')");
        var site = new Site();
        site.Login(me.Name);
        return (me.Uid, me.Name, a, b, site);
    }

    static string ToCart(Site site, string title)
    {
        site.Get("/UserInfo/collect.aspx");
        // Clicks the add-to-cart link that follows the product title; the result is the cart page
        // reached by redirect.
        return site.Post(site.Link(title, "放入购物车"));
    }

    static string SetNum(Site site, int productId, int num)
    {
        // Finds the cart line by product id alone, which works because each test creates its own
        // products.
        object sid = Site.Scalar($"SELECT Sid FROM detailCart WHERE proId={productId}");
        return site.Post("btnUp", new() { ["hidSid"] = sid.ToString(), ["hidNum"] = num.ToString() });
    }

    [Fact]
    public void FavouriteGoesIntoTheCartAtTheMembersPriceAndIsDeleted()
    {
        var s = Shopper();
        string html = s.Site.Get("/UserInfo/collect.aspx");
        // 100 at the member's rate of 0.9 shows as 90.00.
        Assert.Contains("商品原价：100.00&nbsp;&nbsp;您的价格：90.00", html);
        Assert.Contains("onclick=\"return confirm(&#39;确认删除！&#39;);\"", html);
        html = ToCart(s.Site, "甲" + s.Name);
        Assert.Equal("/UserInfo/shopCart.aspx", s.Site.Path);
        Assert.Contains("甲" + s.Name, html);
        // An open cart has status 1 and stores the line at the member price.
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM detailCart d JOIN shopCart c ON d.shopId=c.Sid WHERE c.UserId={s.Uid} AND c.shopStatus='1' AND d.proId={s.A} AND d.buyPrice=90 AND d.buyNum=1"));

        s.Site.Get("/UserInfo/collect.aspx");
        html = s.Site.Post(s.Site.Link("乙" + s.Name, "删除"));
        // Deleting B leaves only A in proSc.
        Assert.Equal($",{s.A},", Site.Scalar($"SELECT proSc FROM UserInfo WHERE Uid={s.Uid}"));
        Assert.DoesNotContain("乙" + s.Name, html);

        var empty = Site.NewMember();
        var site = new Site();
        site.Login(empty.Name);
        html = site.Get("/UserInfo/collect.aspx");
        Assert.Contains("共 0 条记录", html);
    }

    [Fact]
    public void CartLinesChangeAndDeleteThenTheCartIsPaidFromTheBalance()
    {
        var s = Shopper();
        ToCart(s.Site, "甲" + s.Name);
        string html = ToCart(s.Site, "乙" + s.Name);
        // 90 for A plus 45 for B gives 135.
        Assert.Contains("商品金额：135.00", html);
        html = SetNum(s.Site, s.A, 2);
        // Two of A at 90 plus one B at 45 gives 225.
        Assert.Contains("商品金额：225.00", html);
        html = s.Site.Post("btnDel", new() { ["hidSid"] = Site.Scalar($"SELECT Sid FROM detailCart WHERE proId={s.B}").ToString() });
        // With B removed, goods are 2 × 90 = 180, freight for the Guangdong address is 10, and 190
        // is to be paid.
        Assert.Contains("商品金额：180.00　优惠：0.00　运费：10.00", html);
        Assert.Contains("赠送积分：5.00　实付金额：190.00", html);

        html = s.Site.Post("btnBuy");
        // 1000 less the 190 paid leaves 810, and the cart becomes status 2 with its amounts and
        // address stored.
        Assert.Equal(810m, Site.Scalar($"SELECT Money FROM UserInfo WHERE Uid={s.Uid}"));
        Assert.Equal(5m, Site.Scalar($"SELECT Points FROM UserInfo WHERE Uid={s.Uid}"));
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM shopCart WHERE UserId={s.Uid} AND shopStatus='2' AND ShouldPrice=180 AND SfPrice=190 AND YunFei=10 AND AddrId>0"));
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM Integral WHERE UserId={s.Uid} AND Money=5 AND beizhu='购物赠送积分'"));
        Assert.DoesNotContain("甲" + s.Name, html);

        ToCart(s.Site, "乙" + s.Name);
        s.Site.Post("btnDel", new() { ["hidSid"] = Site.Scalar($"SELECT Sid FROM detailCart WHERE proId={s.B}").ToString() });
        // Deleting the only line of a new cart leaves the member with no open cart.
        Assert.Equal(0L, Site.Scalar($"SELECT COUNT(*) FROM shopCart WHERE UserId={s.Uid} AND shopStatus='1'"));
    }

    [Fact]
    public void TooLittleMoneyOrNoAddressPaysNothing()
    {
        var s = Shopper("100");
        ToCart(s.Site, "甲" + s.Name);
        SetNum(s.Site, s.A, 2);
        // Two of A cost 180 plus freight, more than the balance of 100, so the balance and the
        // open cart stay as they were.
        Assert.Contains("alert('您账户余额不足，请先冲值！');", s.Site.Post("btnBuy"));
        Assert.Equal(100m, Site.Scalar($"SELECT Money FROM UserInfo WHERE Uid={s.Uid}"));
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM shopCart WHERE UserId={s.Uid} AND shopStatus='1'"));

        var n = Shopper();
        Site.Exec($"DELETE FROM Addr WHERE UserId={n.Uid}");
        ToCart(n.Site, "甲" + n.Name);
        // Without an address, payment is refused before any money moves.
        Assert.Contains("alert('请先添加收货地址！');", n.Site.Post("btnBuy"));
        Assert.Equal(1000m, Site.Scalar($"SELECT Money FROM UserInfo WHERE Uid={n.Uid}"));
    }

    [Fact]
    public void FreightIsTheProvincesAndFreeAboveNoFreight()
    {
        var s = Shopper();
        // Adds a second address whose province gets its own freight row, and the cart then shows
        // that freight; the doubled quote escapes the apostrophe in SQL.
        Site.Exec($"INSERT INTO Addr (UserId,AUserName,Amobile,Asheng,Acity,Aadd) VALUES ({s.Uid},'王五','137','Hawai''i','Hilo','1 Main St')");
        // Inserts the freight row only if no earlier run has added it.
        Site.Exec("INSERT INTO peiSong (ComName, provinceName, Pmoney) SELECT 11, 'Hawai''i', 15 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM peiSong WHERE provinceName='Hawai''i')");
        Assert.Contains("运费：15.00", ToCart(s.Site, "甲" + s.Name));
        string html = SetNum(s.Site, s.A, 3);
        // Three of A at 90 make 270, above the 200 threshold, so freight drops to 0.
        Assert.Contains("商品金额：270.00　优惠：0.00　运费：0.00 <b style=\"color:red;\">全站满 200.00 免运费</b>", html);
        Assert.Contains("实付金额：270.00", html);
    }

    [Fact]
    public void CouponsGiveTheDiscountOfTheirTypeAndAreUsedUpByPaying()
    {
        var s = Shopper();
        ToCart(s.Site, "甲" + s.Name);
        SetNum(s.Site, s.A, 2);
        int reach = Site.Coupon("满减", 0, "0");
        int cash = Site.Coupon("现金", 1, "30");
        int rate = Site.Coupon("折扣", 2, "0.8");
        // Type-0 tiers: reaching 100 gives 10, reaching 150 gives 20, reaching 200 gives 50.
        Site.Exec($"INSERT INTO CouponType VALUES ({reach},100,10),({reach},150,20),({reach},200,50)");
        // Surplus -1 marks an untouched coupon; H keeps a remainder of 12.5, and U is used up at
        // 0.
        Site.Exec($"INSERT INTO detailCoupon (CpId,DCode,UserId,surplus) VALUES ({reach},'R{s.Name}',{s.Uid},-1),({cash},'C{s.Name}',{s.Uid},-1),"
            + $"({cash},'H{s.Name}',{s.Uid},12.5),({rate},'Z{s.Name}',{s.Uid},-1),({cash},'U{s.Name}',{s.Uid},0)");
        // On goods of 180, R reaches the 150 tier for 20. H gives its remaining 12.50 instead of
        // the face value 30. Z at 0.8 takes 180 × 0.2 = 36, and C gives its full 30.
        foreach (var (code, discount) in new[] { ("R", "20.00"), ("H", "12.50"), ("Z", "36.00"), ("C", "30.00") })
        {
            Assert.Contains($"优惠：{discount}", s.Site.Post("BtnCheck", new() { ["txtDCode"] = code + s.Name }));
        }
        // C was checked last, so 180 − 30 + 10 freight = 160.
        Assert.Contains("实付金额：160.00", s.Site.Html);
        // An unknown code, here with a trailing backslash, is refused.
        Assert.Contains("alert('优惠券号输入错误！');", s.Site.Post("BtnCheck", new() { ["txtDCode"] = "X" + s.Name + "\\" }));
        Assert.Contains("alert('此优惠券已经用完！');", s.Site.Post("BtnCheck", new() { ["txtDCode"] = "U" + s.Name }));

        s.Site.Post("BtnCheck", new() { ["txtDCode"] = "C" + s.Name });
        s.Site.Post("btnBuy");
        // 1000 − 160 = 840; C's surplus drops to 0, and the coupon counts one use.
        Assert.Equal(840m, Site.Scalar($"SELECT Money FROM UserInfo WHERE Uid={s.Uid}"));
        Assert.Equal(0m, Site.Scalar($"SELECT surplus FROM detailCoupon WHERE DCode='C{s.Name}'"));
        Assert.Equal(1, Site.Scalar($"SELECT UsedInt FROM shopCoupon WHERE Cid={cash}"));
    }

    [Fact]
    public void AnotherMembersCouponCheckLeavesTheCouponBeingPaid()
    {
        var s = Shopper();
        var t = Shopper();
        ToCart(s.Site, "甲" + s.Name);
        ToCart(t.Site, "甲" + t.Name);
        int cash = Site.Coupon("现金", 1, "500");
        int rate = Site.Coupon("折扣", 2, "0.8");
        Site.Exec($"INSERT INTO detailCoupon (CpId,DCode,UserId,surplus) VALUES ({cash},'G{s.Name}',{s.Uid},-1),({rate},'Z{t.Name}',{t.Uid},-1)");
        // A cash coupon of 500 is checked against goods of 90.
        s.Site.Post("BtnCheck", new() { ["txtDCode"] = "G" + s.Name });
        // The other member's check runs in between, while s still has its coupon applied.
        t.Site.Post("BtnCheck", new() { ["txtDCode"] = "Z" + t.Name });
        s.Site.Post("btnBuy");
        // Only the 90 of goods is taken from the coupon, so 500 − 90 = 410, and the payment used
        // s's own coupon.
        Assert.Equal(410m, Site.Scalar($"SELECT surplus FROM detailCoupon WHERE DCode='G{s.Name}'"));
    }

    [Fact]
    public void ShippedOrderIsConfirmedAndItsPointsAreGiven()
    {
        var s = Shopper();
        // Status 3 marks a shipped order, written directly so the test needs no payment.
        int order = Convert.ToInt32(Site.Scalar($"INSERT INTO shopCart (shopNo,UserId,UserName,shopStatus,SfPrice) VALUES ('N{s.Name}',{s.Uid},'{s.Name}','3',190); SELECT LAST_INSERT_ID()"));
        Site.Exec($"INSERT INTO detailCart (shopId,proId,buyNum,buyPrice) VALUES ({order},{s.A},2,90),({order},{s.B},1,45)");
        string html = s.Site.Get("/UserInfo/BuyRecord.aspx");
        Assert.Contains("已发货", html);
        Assert.Contains("乙" + s.Name, html);
        // Clicks the confirm link that follows this order number.
        html = s.Site.Post(s.Site.Link("N" + s.Name, "确认收货"));
        Assert.Contains("alert('操作成功!');location.href='BuyRecord.aspx';", html);
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM shopCart WHERE Sid={order} AND shopStatus='4' AND EndTime IS NOT NULL"));
        // Points on receipt are 2 × 5 for A plus 1 × 3 for B, giving 13.
        Assert.Equal(13m, Site.Scalar($"SELECT Points FROM UserInfo WHERE Uid={s.Uid}"));
        Assert.Equal(1L, Site.Scalar($"SELECT COUNT(*) FROM Integral WHERE UserId={s.Uid} AND Money=13 AND beizhu='购物返回积分'"));
        // A confirmed order, now status 4, no longer offers the confirm link.
        Assert.DoesNotContain("确认收货", s.Site.Get("/UserInfo/BuyRecord.aspx"));
        Assert.Contains("您的积分：13.00", s.Site.Get("/UserInfo/Exchange.aspx"));
    }
}
