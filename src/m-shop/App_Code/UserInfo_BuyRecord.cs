/*
 * Shows the logged-in user's orders in a paged DataList and lets them confirm receipt of shipped
 * orders. Page_Load sets up paging through showList on the first request only, filtered by the
 * UiUid session value. Page_PreRender then walks every bound item. It fills the item's LitChild
 * literal with an HTML table of that order's product lines, and it keeps LinkButton1 visible only
 * when the status literal reads "3". Confirming receipt goes through DataList1_DeleteCommand,
 * which sets the order status to "4" with an end time, adds the points from the order's lines to
 * the user's Points column and session value, and inserts an Integral record.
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

public class UserInfo_BuyRecord : conn
{
    protected UserInfo_temp_top PageTop;
    protected UserInfo_temp_UserLeft PageLeft;
    protected ScriptManager ScriptManager1;
    protected DataList DataList1;
    protected Control_FenYe FenYe1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm Form1;
    protected UserInfo_temp_bottom PageBottom;

    clsCookie cookie = new clsCookie();
    /// <summary>
    /// Static, so it is shared by every request in the application. Once any first load sees the
    /// shopCoupon variable equal to "true", it stays true, and nothing in this class resets it.
    /// </summary>
    public static bool BlYouHui = false;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request, postbacks included, before the first-load check.
        PageLeft.pageType = 12;
        if (!IsPostBack)
        {
            if (VarValue("shopCoupon") == "true")
            {
                BlYouHui = true;
            }
            // An empty string adds no extra condition after the UserId filter built in showList.
            showList("");
        }
    }

    private void Page_PreRender(object sender, EventArgs e)
    {
        // Runs on every render, postbacks included, so each item's child table and button state
        // are rebuilt from the database on each request.
        for (int i = 0; i < DataList1.Items.Count; i++)
        {
            Literal Uid = (Literal)DataList1.Items[i].FindControl("Uid");
            Literal LitChild = (Literal)DataList1.Items[i].FindControl("LitChild");

            // Joins each order line to its product row so the title and original price come with
            // it; the item's Uid literal supplies the shopId key.
            string strTn = " as a left join proInfo as b on a.proId=b.Uid WHERE a.shopId=" + Uid.Text;
            string strF = "a.proId,b.proTitle,a.BuyNum,b.oldPrice,a.Sid,a.shopId,a.buyPrice,b.Integral";
            DataTable Dt = BLdetailCart.getDtb("GetShopChild", strTn, strF);
            // A null table leaves LitChild untouched, while a table with no rows shows the
            // 此订单号暂无产品 message instead.
            if (Dt != null)
            {
                if (Dt.Rows.Count > 0)
                {
                    LitChild.Text = "<table width=\"95%\" border=\"0\" cellspacing=\"1\" cellpadding=\"0\" class=\"tableChild\">\n";
                    for (int il = 0; il < Dt.Rows.Count; il++)
                    {
                        LitChild.Text += "<tr>\n";
                        LitChild.Text += "<td width=\"10%\">产品名称</td>";
                        LitChild.Text += "<td width=\"30%\">" + Dt.Rows[il]["proTitle"].ToString() + "</td>";
                        LitChild.Text += "<td width=\"10%\">订单数量</td>";
                        LitChild.Text += "<td width=\"8%\">" + Dt.Rows[il]["buyNum"].ToString() + "</td>";
                        LitChild.Text += "<td width=\"10%\">产品原价</td>";
                        LitChild.Text += "<td width=\"8%\">" + Dt.Rows[il]["oldPrice"].ToString() + "</td>";
                        LitChild.Text += "<td width=\"10%\">购买单价</td>";
                        LitChild.Text += "<td width=\"8%\">" + Dt.Rows[il]["buyPrice"].ToString() + "</td>";
                        LitChild.Text += "</tr>\n";
                    }
                    LitChild.Text += "</table>\n";
                }
                else
                {
                    LitChild.Text = "此订单号暂无产品\n";
                }
            }

            LinkButton LB = (LinkButton)DataList1.Items[i].FindControl("LinkButton1");
            Literal LitshopStatus = (Literal)DataList1.Items[i].FindControl("LitshopStatus");
            // Only status "3" gets the 确认收货 caption and any other status hides the button;
            // DataList1_DeleteCommand checks that same caption before acting.
            if (LitshopStatus.Text == "3")
            {
                LB.Text = "确认收货";
            }
            else
            {
                LB.Visible = false;
            }
            // The confirm prompt is attached whether or not the button ends up visible.
            clsJavaScript.ShowConfirm(LB, "确认您已经收到了我们寄出去的货物！");
        }
    }

    protected void showList(string strWhere)
    {
        FenYe1.CkeFrist = "BuyRecordCartList";
        FenYe1.GridName = "DataList1";
        // Orders are joined with the BaseTable rows of BaseType '05' to fetch the status name
        // (BaseName), and with Addr to fetch the delivery address.
        string strTn = "shopCart as a left join (select * from BaseTable where BaseType='05') as b on a.shopStatus=b.BaseNo left join Addr as c on a.AddrId=c.Aid";
        string strWhe = "  WHERE a.UserId=" + cookie.CkeSession["UiUid"];
        // strWhere is appended directly after the UserId condition, so a non-empty filter must
        // begin with its own AND.
        strWhe += strWhere;

        FenYe1.Where = strWhe + " ORDER BY a.sid DESC";
        // The count is taken over the same joins and filter as the list, before ORDER BY is added.
        FenYe1.Count = Convert.ToInt32(
            clsCommon.CountTable("showlinkTn",
            strTn,
            strWhe,
            "a.sid"));
        FenYe1.TableName = strTn;
        FenYe1.ArrFile = "a.shopNo,a.UserId,a.UserName,a.ShouldPrice,a.YfPrice,a.SfPrice,a.shopStatus,a.EndTime,a.ShopTime,a.Sid,b.BaseName,a.YunFei,c.AUserName,c.Amobile,c.Acode,c.Asheng,c.Acity,c.Aadd,c.Atel";
        FenYe1.Type = 5;
        FenYe1.ListBind();
    }


    protected void DataList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Each selection flips the visibility of the selected item's detail row.
        HtmlTableRow trdetailCart = (HtmlTableRow)DataList1.SelectedItem.FindControl("trdetailCart");
        if (trdetailCart.Visible == true)
        {
            trdetailCart.Visible = false;
        }
        else
        {
            trdetailCart.Visible = true;
        }
    }
    protected void DataList1_DeleteCommand(object sender, DataListCommandEventArgs e)
    {
        if (e.CommandName == "Delete")
        {
            LinkButton LB = (LinkButton)e.Item.FindControl("LinkButton1");
            // Acts only when the button carries the caption set in Page_PreRender, which happens
            // only for status 3.
            if (LB.Text == "确认收货")
            {
                Literal Uid = (Literal)e.Item.FindControl("Uid");
                Md_shopCart mShopCart = new Md_shopCart();
                mShopCart.shopStatus = "4";
                mShopCart.EndTime = DateTime.Now;
                string strWhere = "WHERE Sid=" + Uid.Text;
                // The status is written before points are awarded, so if the points query returns
                // null, the method exits with the status already changed and no message shown.
                BLshopCart.Update(mShopCart, strWhere);
                strWhere = " as a left join proInfo as b on a.ProId=b.Uid where Shopid=" + Uid.Text;
                // Sums buyNum times the product's Integral over the order's lines. For example, 2
                // of a 5-point item plus 1 of a 3-point item gives 13.
                DataTable Dt = BLdetailCart.getDtb("GetDeTn", strWhere, "sum(a.buyNum*b.Integral) as countI");
                if (Dt == null)
                {
                    return;
                }
                if (Dt.Rows.Count > 0)
                {
                    string[] strF = { "Points" };
                    // Passed as an expression so the database adds the sum to the current Points
                    // value.
                    string[] StrV = { "Points + " + Dt.Rows[0][0].ToString() };
                    BLUserInfo.Update(strF, StrV, "WHERE Uid=" + cookie.CkeSession["UiUid"]);
                    // Keeps the session copy in step with the database, formatted to two decimals;
                    // for example, 10 plus 13 gives "23.00".
                    cookie.AddCkeSession("UiPoints", (Convert.ToDouble(cookie.CkeSession["UiPoints"]) + Convert.ToDouble(Dt.Rows[0][0])).ToString("0.00"));
                    Md_Integral mp = new Md_Integral();
                    mp.beizhu = "购物返回积分";
                    mp.Money = Convert.ToDouble(Dt.Rows[0][0]);
                    mp.UserId = Convert.ToInt32(cookie.CkeSession["UiUid"]);
                    mp.UserName = cookie.CkeSession["UiUserName"];
                    BLIntegral.Insert(mp);
                }
                // Redirects back to BuyRecord.aspx after the status update, whether or not any
                // points were added.
                clsJavaScript.ShowAndRedirect("操作成功!", "BuyRecord.aspx");
            }
        }
    }
}
