/*
 * Shows a signed-in user's shopping cart, applies a coupon and freight, and settles the purchase
 * from the account balance. On first load, showList binds the open orders and their item lines and
 * writes the subtotal into LitCount and the points into litInt; Page_Load also fills the default
 * address, the address list and the courier list. Page_PreRender runs on every request after the
 * handlers and derives freight and the payable total LitSj from those literals and the discount in
 * LitYh. BtnCheck_Click sets LitYh and the view-state strType, and btnBuy_Click later reads both
 * to charge the user and update the coupon records.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using mttShopBL;
using SengGuipin;
using System.Data.SqlClient;

public partial class UserInfo_shopCart : conn
{
    /// <summary>
    /// Its CkeSession indexer supplies the user id (UiUid), user name and points, and stores the
    /// BuyCar and BuyProId values that the buy and delete handlers clear or edit.
    /// </summary>
    private clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        // This sits outside the IsPostBack check, so it is set again on every postback.
        PageLeft.pageType = 11;//页面类型
        if (!Page.IsPostBack)
        {
            // BlYouHui is static, so setting it here affects every request in the application
            // domain, and nothing in this class sets it back to false.
            if (this.VarValue("shopCoupon") == "true")
            {
                BlYouHui = true;
            }
            // Passing "" adds no extra filter. This call must run before PreRender because it
            // fills LitCount and litInt, which the totals depend on.
            showList("");

            DataTable dt;
            // "top 1" with ORDER BY Aid DESC picks the address with the highest Aid as the
            // default. LitAsheng keeps that address's province for the freight lookup.
            dt = mttShopBL.BLAddr.getDtb("GetAddrTn", "WHERE UserId=" + cookie.CkeSession["UiUid"] + " ORDER BY Aid DESC", "top 1 AUserName,Amobile,Asheng,Acity,Aadd,Aid");
            // A null result skips the rest of the first-load setup, including the address and
            // courier drop-downs.
            if (dt == null) { return; }
            {
                if (dt.Rows.Count > 0)
                {
                    LitAddr.Text = dt.Rows[0]["Asheng"].ToString() + dt.Rows[0]["Acity"].ToString() + "-" + dt.Rows[0]["Aadd"].ToString() + "[收货人：<b style=\"color:red\">" + dt.Rows[0]["AUserName"].ToString() + "</b> 手机：<b style=\"color:red\">" + dt.Rows[0]["Amobile"].ToString() + "</b>]";
                    LitAId.Text = dt.Rows[0]["Aid"].ToString();
                    LitAsheng.Text = dt.Rows[0]["Asheng"].ToString();
                }
                else
                {
                    LitAddr.Text = "请先添加<a href=\"AddrList.aspx\">收货地址</a>";
                }

            }
            // Both queries use the same ordering, so drop-down item 0 is the same address as the
            // default shown above.
            dt = mttShopBL.BLAddr.getDtb("GetAddrTn", "WHERE UserId=" + cookie.CkeSession["UiUid"] + " ORDER BY Aid DESC", "AUserName,Amobile,Asheng,Acity,Aadd,Aid");

            {
                // Setting the value with Items[i] works only because each Add appends at index i,
                // starting from an empty list.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DropAddr.Items.Add(dt.Rows[i]["Asheng"].ToString() + dt.Rows[i]["Acity"].ToString() + "-" + dt.Rows[i]["Aadd"].ToString() + "[收货人：" + dt.Rows[i]["AUserName"].ToString() + "　手机：" + dt.Rows[i]["Amobile"].ToString() + "]");
                    DropAddr.Items[i].Value = dt.Rows[i]["AId"].ToString();
                }

            }
            // The selected value of this list is the ComName that PreRender matches when it looks
            // up freight.
            clsDropList.DropBaseTable(DropKd, "08");
        }
    }
    /// <summary>
    /// Because PreRender runs after the event handlers, a coupon, address or quantity change in the
    /// same postback is already reflected in the totals it computes.
    /// </summary>
    private void Page_PreRender(object sender, EventArgs e)
    {
        string strProcedureName = "GetTnYunFei";
        DataTable dt;
        // The province is used as a prefix, so LitAsheng "广东" matches provinceName LIKE '广东%'.
        // Only the first row's Pmoney is used. If no row matches, LitYunFei keeps its previous
        // text.
        dt = mttShopBL.BLpeiSong.getDtb(strProcedureName, "WHERE ComName=@p0 and provinceName like @p1", "Pmoney", DropKd.SelectedValue, LitAsheng.Text + "%");
        // A null result returns before LitSj is recomputed, so the total from the previous render
        // stays on the page.
        if (dt == null) { return; }
        if (dt.Rows.Count > 0)
        {
            LitYunFei.Text = dt.Rows[0][0].ToString();
        }
        if (LitYunFei.Text == "") { LitYunFei.Text = "0.00"; }
        if (LitCount.Text == "") { LitCount.Text = "0.00"; }
        if (LitYh.Text == "") { LitYh.Text = "0.00"; }
        dt = mttShopBL.BLwebBase.getDtb("GetNoFreight", "", "NoFreight");
        // A NoFreight value of "0.00" turns the rule off. Otherwise freight is waived only when
        // the subtotal is strictly greater: with a threshold of 99.00, a subtotal of 120.00 gives
        // freight 0.00, and a subtotal of exactly 99.00 still pays freight.
        if (dt.Rows[0][0].ToString() != "0.00" && Convert.ToDouble(LitCount.Text) > Convert.ToDouble(dt.Rows[0][0].ToString()))
        {
            LitYunFei.Text = "0.00";
            LitFreight.Text = "<b style=\"color:red;\">全站满 " + dt.Rows[0][0].ToString() + " 免运费</b>";
        }
        // Payable equals subtotal minus discount plus freight, for example 120.00 - 10.00 + 8.00 =
        // 118.00.
        LitSj.Text = (Convert.ToDouble(LitCount.Text) - Convert.ToDouble(LitYh.Text) + Convert.ToDouble(LitYunFei.Text)).ToString("0.00");
        // A discount larger than subtotal plus freight would make the total negative, so it is
        // clamped to 0.00.
        if (Convert.ToDouble(LitSj.Text) < -0.00) { LitSj.Text = "0.00"; }

    }
    /// <summary>
    /// strWhere is appended after the status condition, and every caller passes "". Only orders
    /// whose status BaseNo is '1' (base type '05') belong to the open cart, listed newest Sid
    /// first.
    /// </summary>
    protected void showList(string strWhere)
    {
        string sCol, strProcedureName;
        DataTable dtb;

        string sWhere = " as a left join (select * from BaseTable where BaseType='05') as b on a.shopStatus=b.BaseNo WHERE UserId=" + cookie.CkeSession["UiUid"] + " AND b.BaseNo='1' " + strWhere + " ORDER BY a.Sid DESC";

        strProcedureName = "getUserCartTn";
        sCol = "a.shopNo,a.UserId,a.UserName,a.ShouldPrice,a.YfPrice,a.SfPrice,a.shopStatus,a.EndTime,a.ShopTime,a.Sid,b.BaseName";
        dtb = mttShopBL.BLshopCart.getDtb(strProcedureName, sWhere, sCol);
        DataList1.DataSource = dtb;
        DataList1.DataBind();
        // Once disabled, btnBuy is not set back to enabled anywhere in this page.
        if (DataList1.Items.Count == 0)
        {
            btnBuy.Enabled = false;
        }
        // The subtotal adds buyPrice × buyNum for every item line of every order, so lines of
        // 12.50×2 and 5.00×1 give 30.00. Points add each line's Integral once, ignoring the
        // quantity.
        double LitSf = 0.00;
        double Integral = 0.00;
        for (int i = 0; i < DataList1.Items.Count; i++)
        {
            // The Uid literal of each DataList item holds that order's id, which is matched
            // against detailCart.shopId.
            Literal Uid = (Literal)DataList1.Items[i].FindControl("Uid");
            Literal LitChild = (Literal)DataList1.Items[i].FindControl("LitChild");
            string strWhereChild = " as a left join proInfo as b on a.proId=b.Uid WHERE a.shopId=" + Uid.Text;
            string strColChild = "a.proId,b.proTitle,a.BuyNum,b.oldPrice,a.Sid,a.shopId,a.buyPrice,b.Integral";
            DataTable dtbChild;
            dtbChild = mttShopBL.BLdetailCart.getDtb("GetShopChild", strWhereChild, strColChild);

            if (dtbChild != null)
            {
                if (dtbChild.Rows.Count > 0)
                {
                    LitChild.Text = "<table width=\"95%\" border=\"0\" cellspacing=\"1\" cellpadding=\"0\" class=\"tableChild\">\n";
                    for (int j = 0; j < dtbChild.Rows.Count; j++)
                    {
                        LitChild.Text += "<tr>\n";
                        LitChild.Text += "<td width=\"10%\">产品名称</td>";
                        LitChild.Text += "<td width=\"30%\">" + dtbChild.Rows[j]["proTitle"].ToString() + "</td>";
                        LitChild.Text += "<td width=\"10%\">订单数量</td>";
                        // Each line's Sid is embedded in the quantity box's UpNum call and in the
                        // delSid link, so client script can tell which item line to change or
                        // delete.
                        LitChild.Text += "<td width=\"8%\"><input type=\"text\" value=\"" + dtbChild.Rows[j]["buyNum"].ToString() + "\" class=\"NumNoBor\" title=\"修改产品数量\" onmouseover=\"NumBor(this)\" onmouseout=\"NumNoBor(this)\" onkeyup=\"Onlynumber(this)\"onchange=\"UpNum(this,'" + dtbChild.Rows[j]["Sid"].ToString() + "')\" /></td>";
                        LitChild.Text += "<td width=\"10%\">产品原价</td>";
                        LitChild.Text += "<td width=\"8%\">" + dtbChild.Rows[j]["oldPrice"].ToString() + "</td>";
                        LitChild.Text += "<td width=\"10%\">您的单价</td>";
                        LitChild.Text += "<td width=\"8%\">" + dtbChild.Rows[j]["buyPrice"].ToString() + "</td>";
                        LitChild.Text += "<td width=\"10%\">赠送积分</td>";
                        LitChild.Text += "<td width=\"8%\">" + dtbChild.Rows[j]["Integral"].ToString() + "</td>";
                        LitChild.Text += "<td width=\"6%\"><a onclick=\"delSid('" + dtbChild.Rows[j]["Sid"].ToString() + "')\"><img src=\"green/img/del.gif\" /></a></td>";
                        LitChild.Text += "</tr>\n";
                        LitSf = LitSf + (Convert.ToDouble(dtbChild.Rows[j]["buyPrice"].ToString()) * Convert.ToInt32(dtbChild.Rows[j]["buyNum"].ToString()));
                        Integral = Integral + (Convert.ToDouble(dtbChild.Rows[j]["Integral"].ToString()));
                    }
                    LitChild.Text += "</table>\n";
                }
                else
                {
                    // An order with no item lines shows this text and adds nothing to the totals.
                    LitChild.Text = "此订单号暂无产品\n";
                }

            }
        }
        LitCount.Text = LitSf.ToString("0.00");
        litInt.Text = Integral.ToString("0.00");
    }
    protected void DataList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Each call flips the visibility of the selected item's detail row.
        HtmlTableRow objTr = (HtmlTableRow)DataList1.SelectedItem.FindControl("trdetailCart");

        if (objTr.Visible == true)
        {
            objTr.Visible = false;
        }
        else
        {
            objTr.Visible = true;
        }
    }
    /// <summary>
    /// The handler checks the address and the balance, charges the user and awards points, moves
    /// every listed order to status "2", logs the points, settles any coupon, clears the cart
    /// session values and reloads the page.
    /// </summary>
    protected void btnBuy_Click(object sender, EventArgs e)
    {

        if (DropAddr.SelectedValue == "")
        {
            clsJavaScript.Show("请先添加收货地址！");
            return;
        }
        // LitSj still holds the total computed by the previous render's PreRender, which is the
        // amount the user saw on the page.
        if (Convert.ToDouble(getUserField(cookie.CkeSession["UiUid"], "Money")) < Convert.ToDouble(LitSj.Text))
        {
            clsJavaScript.Show("您账户余额不足，请先冲值！");
            return;
        }

        Md_UserInfo objMd = new mttShopBL.Md_UserInfo();
        objMd.Money = Convert.ToDouble(getUserField(cookie.CkeSession["UiUid"], "Money")) - Convert.ToDouble(LitSj.Text);
        objMd.Points = Convert.ToDouble(getUserField(cookie.CkeSession["UiUid"], "Points")) + Convert.ToDouble(litInt.Text);
        string strWhere = "where Uid=" + cookie.CkeSession["UiUid"];
        cookie.AddCkeSession("UiMoney", objMd.Money.ToString());
        // Session points are built from the session value plus litInt, not from the Points value
        // written to the database.
        cookie.AddCkeSession("UiPoints", (Convert.ToDouble(cookie.CkeSession["UiPoints"]) + Convert.ToDouble(litInt.Text)).ToString("0.00"));
        mttShopBL.BLUserInfo.Update(objMd, strWhere);

        // Every order row receives the same cart-wide totals. With two orders and a total of
        // 118.00, both rows get SfPrice 118.00.
        for (int i = 0; i < DataList1.Items.Count; i++)
        {
            Literal sId = (Literal)DataList1.Items[i].FindControl("Uid");

            Md_shopCart objMdc = new mttShopBL.Md_shopCart();
            objMdc.shopStatus = "2";
            objMdc.ShouldPrice = Convert.ToDouble(LitCount.Text);
            objMdc.YfPrice = Convert.ToDouble(LitYh.Text);
            objMdc.SfPrice = Convert.ToDouble(LitSj.Text);
            objMdc.AddrId = Convert.ToInt32(DropAddr.SelectedValue);
            objMdc.YunFei = Convert.ToDouble(LitYunFei.Text);
            string ssWhere = " where sid=" + sId.Text;
            mttShopBL.BLshopCart.Update(objMdc, ssWhere);


        }
        // One points record is written for the whole purchase, using the summed litInt.
        Md_Integral objMdIntegral = new mttShopBL.Md_Integral();
        objMdIntegral.beizhu = "购物赠送积分";
        objMdIntegral.Money = Convert.ToDouble(litInt.Text);
        objMdIntegral.UserId = Convert.ToInt32(cookie.CkeSession["UiUid"]);
        objMdIntegral.UserName = cookie.CkeSession["UiUserName"];
        mttShopBL.BLIntegral.Insert(objMdIntegral);

        // The coupon is settled only if a code was entered and BtnCheck_Click has set strType. For
        // a cash voucher (type "1"), any value beyond the subtotal stays on it: a 50.00 voucher on
        // a 30.00 subtotal keeps 20.00. Every other case sets the remainder to 0.00.
        if (txtDCode.Text != "" && strType != "")
        {
            string sWhere;
            sWhere = " as a left join shopCoupon as b on a.CpId=b.Cid where a.DCode=@p0";
            DataTable dtb = mttShopBL.BLdetailCoupon.getDtb("GetTypetn", sWhere, "a.CpId,b.UsedInt", txtDCode.Text);
            // Returning here skips the session clearing and the redirect.
            if (dtb == null) { return; }

            mttShopBL.Md_detailCoupon objdList = new mttShopBL.Md_detailCoupon();
            if (strType == "1")
            {
                if (Convert.ToDouble(LitYh.Text) > Convert.ToDouble(LitCount.Text))
                {
                    objdList.surplus = Convert.ToDouble(LitYh.Text) - Convert.ToDouble(LitCount.Text);
                }
                else { objdList.surplus = 0.00; }
            }
            else { objdList.surplus = 0.00; }
            objdList.useTime = DateTime.Now;
            sWhere = "WHERE DCode=@p0";
            mttShopBL.BLdetailCoupon.Update(objdList, sWhere, txtDCode.Text);
            // Column 0 is a.CpId, so this adds one to UsedInt on the matching shopCoupon row.
            if (dtb.Rows.Count > 0)
            {
                mttShopBL.Md_shopCoupon objShCpNo = new mttShopBL.Md_shopCoupon();
                objShCpNo.UsedInt = Convert.ToInt32(dtb.Rows[0]["UsedInt"]) + 1;
                sWhere = "WHERE Cid=" + dtb.Rows[0][0].ToString();
                mttShopBL.BLshopCoupon.Update(objShCpNo, sWhere);
            }
        }
        // After the redirect the cart appears empty, because the paid orders now have status 2 and
        // showList lists only status 1.
        cookie.AddCkeSession("BuyCar", "");
        cookie.AddCkeSession("BuyProId", "");
        Response.Redirect("shopCart.aspx");
    }
    protected void btnUp_Click(object sender, EventArgs e)
    {
        // SqlNumber reduces hidSid to integer text. hidNum is converted directly, so a non-numeric
        // quantity throws.
        string sWhere = "WHERE Sid=" + SqlNumber(hidSid.Value);
        Md_detailCart objDl = new mttShopBL.Md_detailCart();
        objDl.buyNum = Convert.ToInt32(hidNum.Value);
        mttShopBL.BLdetailCart.Update(objDl, sWhere);
        showList("");
    }
    /// <summary>
    /// The handler reads the parent order and counts its lines before deleting. If that line was
    /// the last one, the order row is deleted as well and BuyCar is cleared.
    /// </summary>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        string strWhere = "WHERE Sid=" + SqlNumber(hidSid.Value);
        DataTable dtb;
        dtb = mttShopBL.BLdetailCart.getDtb("GetShopIdtn", strWhere, "ShopId");
        if (dtb == null) { return; }
        string count = "";
        if (dtb.Rows.Count > 0)
        {
            string strWhereCount = " WHERE ShopId=" + dtb.Rows[0][0].ToString();
            count = clsCommon.CountTable("GetDeCouTn", "detailCart", strWhereCount, "Sid");
        }
        try
        {
            string BuyProId = cookie.CkeSession["BuyProId"];
            // BuyProId is a comma-delimited list, and replacing ",id," with "," removes one entry.
            // The empty catch covers the case where the session value is missing.
            BuyProId = BuyProId.Replace("," + hidSid.Value + ",", ",");
            cookie.AddCkeSession("BuyProId", BuyProId);
        }
        catch { }

        mttShopBL.BLdetailCart.Delete(strWhere);
        if (Convert.ToInt32(count) == 1)
        {
            cookie.AddCkeSession("BuyCar", "");
            // ShopId of the deleted line is the Sid of its shopCart order.
            strWhere = " WHERE Sid=" + dtb.Rows[0][0].ToString();
            mttShopBL.BLshopCart.Delete(strWhere);
        }
        showList("");
    }
    static public bool BlYouHui = false;
    /// <summary>
    /// Holds the coupon type across postbacks, or "" when unset: "0" is tiered, "1" is a cash
    /// voucher, and any other value is a percentage discount.
    /// </summary>
    protected string strType { get { return (string)ViewState["strType"] ?? ""; } set { ViewState["strType"] = value; } }
    protected void BtnCheck_Click(object sender, EventArgs e)
    {

        // The lookup matches the entered code and the current user, and only the first row is
        // used.
        string sWhere = "as a left join shopCoupon as b on a.CpId=b.Cid WHERE a.DCode=@p0 and a.UserId=" + cookie.CkeSession["UiUid"];
        string sCol = "a.surplus,a.UserId,a.Cstatus,b.CouponType,b.FaceValue,b.Cid";
        DataTable dtb;
        dtb = mttShopBL.BLdetailCoupon.getDtb("GetCpNo", sWhere, sCol, txtDCode.Text);
        if (dtb == null) { return; }

        if (dtb.Rows.Count > 0)
        {


            string Double = dtb.Rows[0]["surplus"].ToString();
            // A surplus of "0.00" means the coupon is used up. For cash vouchers, "-1.00" means
            // the voucher is unused and its full face value applies.
            if (Double == "0.00")
            {
                clsJavaScript.Show("此优惠券已经用完！");
                return;
            }
            strType = dtb.Rows[0]["CouponType"].ToString();
            if (strType == "0")
            {
                sWhere = "WHERE CpId=" + dtb.Rows[0]["Cid"].ToString();
                DataTable ctb = mttShopBL.BLCouponType.getDtb("Ctn", sWhere, "reachInt,reduceInt");
                if (ctb == null) { return; }
                if (ctb.Rows.Count > 0)
                {
                    LitCp.Text = "";
                    double hj = 0.00;
                    double JM = 0.00;
                    // The loop keeps the tier with the highest reachInt that the subtotal reaches,
                    // and lists every tier. With tiers 100→10 and 200→30, a subtotal of 250 gives
                    // a discount of 30.00 and a subtotal of 150 gives 10.00.
                    for (int i = 0; i < ctb.Rows.Count; i++)
                    {
                        if (hj < Convert.ToDouble(ctb.Rows[i]["reachInt"].ToString()) && Convert.ToDouble(LitCount.Text) >= Convert.ToDouble(ctb.Rows[i]["reachInt"].ToString()))
                        {
                            hj = Convert.ToDouble(ctb.Rows[i]["reachInt"].ToString());
                            JM = Convert.ToDouble(ctb.Rows[i]["reduceInt"].ToString());
                        }
                        LitCp.Text += "购物满 <b style=\"color:red\">" + ctb.Rows[i]["reachInt"].ToString() + "</b> 送 <b style=\"color:red\">" + ctb.Rows[i]["reduceInt"].ToString() + "</b><br />\n";
                    }
                    LitYh.Text = JM.ToString("0.00");
                }
            }
            else if (strType == "1")
            {
                LitCp.Text = "优惠券为 <b style=\"color:red\">现金抵用券</b> 总金额为：<b style=\"color:red\">" + dtb.Rows[0]["FaceValue"].ToString() + "</b> 剩余金额为：<b style=\"color:red\">";
                if (Double == "-1.00")
                {
                    LitCp.Text += dtb.Rows[0]["FaceValue"].ToString();
                    LitYh.Text = dtb.Rows[0]["FaceValue"].ToString();
                }
                else
                {
                    LitCp.Text += Double;
                    LitYh.Text = Double;
                }
                LitCp.Text += "</b>";
            }
            else
            {
                // FaceValue is the fraction of the price that is paid. A value of 0.8 shows as
                // 8.0, and on a 200.00 subtotal the discount is (1 - 0.8) × 200 = 40.00.
                LitCp.Text = "优惠券为 <b style=\"color:red\">打折券</b> 折扣数为：<b style=\"color:red\">" + (Convert.ToDouble(dtb.Rows[0]["FaceValue"]) * 10).ToString("0.0") + "</b>";
                LitYh.Text = ((1 - Convert.ToDouble(dtb.Rows[0]["FaceValue"])) * Convert.ToDouble(LitCount.Text)).ToString("0.00");
            }
        }
        else
        {
            clsJavaScript.Show("优惠券号输入错误！");
        }
    }
    protected void SelAddr_Click(object sender, EventArgs e)
    {
        // The default address text is swapped for the drop-down so another address can be chosen.
        LitAddr.Visible = false;
        DropAddr.Visible = true;
    }
    protected void EditAddr_Click(object sender, EventArgs e)
    {
        Response.Redirect("AddrList.aspx");
    }
    protected void DropAddr_SelectedIndexChanged(object sender, EventArgs e)
    {
        LitAddr.Text = DropAddr.SelectedItem.Text;
        LitAId.Text = DropAddr.SelectedItem.Value;
        // The first two characters are taken as the province. For a longer province name, this
        // shorter prefix still matches through the LIKE in PreRender.
        LitAsheng.Text = DropAddr.SelectedItem.Text.Substring(0, 2);
        LitAddr.Visible = true;
        DropAddr.Visible = false;
    }
    /// <summary>
    /// The handler is empty, but its postback makes PreRender recompute freight for the newly
    /// selected courier.
    /// </summary>
    protected void DropKd_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// TryParse leaves 0 on failure, so empty or non-numeric input such as "abc" becomes "0".
    /// </summary>
    private static string SqlNumber(string value)
    {
        int number;
        int.TryParse(value, out number);
        return number.ToString();
    }
}
