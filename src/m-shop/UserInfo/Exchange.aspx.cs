/*
 * Lets a user trade points for coupons. ShowList pages through shopCoupon rows whose end time is
 * still ahead and whose sold count is below the issued count. Page_PreRender formats each row's
 * face value by coupon type and sums the points of ticked rows into Litjf. btnBuy_Click relies on
 * that total: it checks the session balance, deducts points from the user record and the session,
 * logs each ticked coupon, and hands one unclaimed code of it to the user.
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

public partial class UserInfo_Exchange : conn
{
    protected clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        PageLeft.pageType = 6;//设置左边菜单类型
        if (!IsPostBack)
        {
            string strWhere = "";
            ShowList(strWhere);
        }
    }

    /// <summary>
    /// Runs on every request, so Litjf reflects the checkboxes posted with the current one.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        double jf=0;
        for (int i = 0; i < DataGrid1.Items.Count; i++)
        {
            Literal LitFaceValue = (Literal)DataGrid1.Items[i].FindControl("LitFaceValue");
            Literal FaceValue = (Literal)DataGrid1.Items[i].FindControl("FaceValue");
            Literal CouponType = (Literal)DataGrid1.Items[i].FindControl("CouponType");
            Literal Uid = (Literal)DataGrid1.Items[i].FindControl("Uid");
            LitFaceValue.Text = "";
            // Type 1 shows the face value unchanged; type 2 holds a fraction, e.g. 0.85 becomes
            // "8.5折". Any other type lists its reach/reduce tiers from the coupon type table.
            if (CouponType.Text == "1")
            {
                LitFaceValue.Text = FaceValue.Text;
            }
            else if (CouponType.Text == "2")
            {
                LitFaceValue.Text = (Convert.ToDouble(FaceValue.Text) * 10).ToString("0.0") + "折";
            }
            else
            {
                DataTable dt2 = BLCouponType.getDtb("GetTypeTn", "WHERE Cpid=" + Uid.Text, "reachInt,reduceInt");
                if (dt2 == null)
                {
                    return;
                }
                if (dt2.Rows.Count > 0)
                {
                    for (int j = 0; j < dt2.Rows.Count; j++)
                    {
                        LitFaceValue.Text += "<p>满" + dt2.Rows[j]["reachInt"].ToString() + "送" + dt2.Rows[j]["reduceInt"].ToString() + "</p>";
                    }
                }
            }

            CheckBox ChkSelect = (CheckBox)DataGrid1.Items[i].FindControl("ChkSelect");
            if (ChkSelect.Checked)
            {
                // Cells[5] of each ticked row is added as that coupon's points cost.
                jf += Convert.ToDouble(DataGrid1.Items[i].Cells[5].Text);
            }
        }
        // Two-decimal text that btnBuy_Click compares with "0.00" to detect an empty selection.
        Litjf.Text = jf.ToString("0.00");
    }

    protected void btnBuy_Click(object sender, EventArgs e)
    {
        if (Litjf.Text == "0.00")
        {
            clsJavaScript.Show("您尚未选择需要兑换的产品！");
            return;
        }
        // The balance is taken from the session value UiPoints and is not reread from the
        // database.
        if (Convert.ToDouble(cookie.CkeSession["UiPoints"]) < Convert.ToDouble(Litjf.Text))
        {
            clsJavaScript.Show("您的剩余积分不够！");
            return;
        }
        //扣除积分
        Md_UserInfo md = new Md_UserInfo();
        // The new balance goes to the user record and is then mirrored into the session, so the
        // next purchase checks against it.
        md.Points = Convert.ToDouble(cookie.CkeSession["UiPoints"]) - Convert.ToDouble(Litjf.Text);
        string where = "WHERE Uid=" + cookie.CkeSession["UiUid"];
        BLUserInfo.Update(md, where);
        cookie.AddCkeSession("UiPoints", (Convert.ToDouble(cookie.CkeSession["UiPoints"]) - Convert.ToDouble(Litjf.Text)).ToString("0.00"));
        //结束
        
        for (int i = 0; i < DataGrid1.Items.Count; i++)
        {
            CheckBox ChkSelect = (CheckBox)DataGrid1.Items[i].FindControl("ChkSelect");
            Literal Uid = (Literal)DataGrid1.Items[i].FindControl("Uid");
            if (ChkSelect.Checked)
            {
                // The log note is "兑换" (exchange) followed by the text of Cells[2].
                string izDetail = "兑换" + DataGrid1.Items[i].Cells[2].Text;

                Md_useInt muu = new Md_useInt();
                muu.beizhu = izDetail;
                muu.ExcId = Convert.ToInt32(Uid.Text);
                muu.Money = Convert.ToDouble(DataGrid1.Items[i].Cells[5].Text);
                muu.UserId = Convert.ToInt32(cookie.CkeSession["UiUid"]);
                muu.UserName = cookie.CkeSession["UiUserName"];
                BLuseInt.Insert(muu);
                //把券分出去
                DataTable dt = BLdetailCoupon.getDtb("GetDCodeTn", " as a left join shopCoupon as b on a.Cpid=b.Cid WHERE a.CpId='" + Uid.Text + "' and UserId='0' ORDER BY a.Did", "top 1 a.Did,b.byNum");
                string Did = "";
                if (dt != null && dt.Rows.Count>0)
                {
                    Did = dt.Rows[0][0].ToString();
                    Md_detailCoupon mdd = new Md_detailCoupon();
                    mdd.BuyTime = DateTime.Now;
                    mdd.UserId = Convert.ToInt32(cookie.CkeSession["UiUid"]);
                    mdd.UserName = cookie.CkeSession["UiUserName"];
                    where = "WHERE Did=" + Did;
                    BLdetailCoupon.Update(mdd, where);


                    Md_shopCoupon msc = new Md_shopCoupon();
                    // Raises the sold count by one, e.g. byNum 4 becomes 5, which also lowers the
                    // surplus shown in the list.
                    msc.byNum = Convert.ToInt32(dt.Rows[0][1].ToString())+1;
                    where = " WHERE Cid='" + Uid.Text + "'";
                    BLshopCoupon.Update(msc, where);


                }
                
            }
        }
        // Rebinding drops coupons that have just sold out.
        ShowList("");
    }

    private void ShowList(string strWhere)
    {
        FenYe1.CkeFrist = "User_Exchange";
        FenYe1.GridName = "DataGrid1";
        // "1 = 1" lets every later condition start with AND.
        string where = " WHERE 1 = 1 ";
        where += " AND EndTime>'" + DateTime.Now + "' and CountInt>byNum ";
        where += strWhere;
        FenYe1.Where = where + " ORDER BY EndTime DESC";
        FenYe1.TableName = "shopCoupon";
        // surplus is the number still available; CouponType2 labels type 0 and type 1 and treats
        // any other as a discount.
        string Aridfile = "CId,CouponName,FaceValue,CountInt,UsedInt,byNum,buyInt,Noprefix,BeganNum,case CouponType when 0 then '达到多少减多少' when 1 then '现金抵用券' else '折扣' end as CouponType2,CouponType,EndNum,beizhu,case isShow when 1 then '在售' else '' end as isShow,EndTime,upTime,ShopTime,(CountInt-byNum) as surplus";
        FenYe1.PageCount = 18;
        FenYe1.ArrFile = Aridfile;
        FenYe1.Count = Convert.ToInt32(clsCommon.CountTable("UserInfoCountTn", FenYe1.TableName, where, "Cid"));
        FenYe1.Type = 5; //从数据库中直接选出GridView需要显示的字段
        FenYe1.dataBind();
    }
   
}
