/*
 * Lists the logged-in user's unexpired coupons, with their shopCoupon details, in a grid paged 18
 * at a time and ordered by descending EndTime. ShowList binds the grid on the first request.
 * Page_PreRender then rewrites each row's literals: the surplus column becomes the face value, 未使用
 * or 已使用, and the face value column is formatted by coupon type. Types other than 1 and 2 list
 * every reachInt/reduceInt pair fetched from BLCouponType.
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


public class UserInfo_myExc : conn
{
    protected UserInfo_temp_top PageTop;
    protected UserInfo_temp_UserLeft PageLeft;
    protected ScriptManager ScriptManager1;
    protected DataGrid DataGrid1;
    protected Control_FenYe FenYe1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm Form1;
    protected UserInfo_temp_bottom PageBottom;

    clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        PageLeft.pageType = 5;
        if (!IsPostBack)
        {
            string strwhere = "";
            ShowList(strwhere);
        }
    }
    protected void Page_PreRender(object sender, EventArgs e)
    {
        for (int i = 0; i < DataGrid1.Items.Count; i++)
        {
            Literal LitFaceValue = (Literal)DataGrid1.Items[i].FindControl("LitFaceValue");
            Literal Litsurplus = (Literal)DataGrid1.Items[i].FindControl("Litsurplus");
            Literal FaceValue = (Literal)DataGrid1.Items[i].FindControl("FaceValue");
            Literal CouponType = (Literal)DataGrid1.Items[i].FindControl("CouponType");
            Literal Uid = (Literal)DataGrid1.Items[i].FindControl("Uid");
           // Cleared first because the fallback branch below appends to it.
           LitFaceValue.Text = "";
            // Compares formatted text. "-1.00" shows the face value for type 1 and 未使用 for other
            // types, "0.00" shows 已使用, and any other amount is left as it is.
            if (Litsurplus.Text == "-1.00")
            {
                if (CouponType.Text == "1")
                {
                    Litsurplus.Text = FaceValue.Text;
                }
                else
                {
                    Litsurplus.Text = "未使用";
                }

            }
            else if (Litsurplus.Text == "0.00")
            {
                Litsurplus.Text = "已使用";
            }

            if (CouponType.Text == "1")
            {
                LitFaceValue.Text = FaceValue.Text;
            }
            else if (CouponType.Text == "2")
            {
                // Type 2 face values are multiplied by ten; for example, 0.85 becomes "8.5折".
                LitFaceValue.Text = (Convert.ToDouble(FaceValue.Text) * 10).ToString("0.0") + "折";
            }
            else
            {
                // Queried by the row's Uid literal. A null result returns from the whole handler,
                // so later rows keep their unformatted literals.
                DataTable Dt = mttShopBL.BLCouponType.getDtb("GetTypeTn", "WHERE Cpid=" + Uid.Text, "reachInt,reduceInt");
                if (Dt == null)
                {
                    return;
                }
                if (Dt.Rows.Count > 0)
                {
                    for (int il = 0; il < Dt.Rows.Count; il++)
                    {
                        LitFaceValue.Text += "<p>满" + Dt.Rows[il]["reachInt"].ToString() + "送" + Dt.Rows[il]["reduceInt"].ToString() + "</p>";
                    }
                }
            }
        }
    }
    /// <summary>
    /// 显示分页
    /// </summary>
    /// <param name="strWhere"></param>
    private void ShowList(string strWhere)
    {
        FenYe1.CkeFrist = "UserMyExc";
        FenYe1.GridName = "DataGrid1";
        string strwhe = " WHERE 1 = 1 ";

        // Keeps only coupons whose EndTime is later than the server's current time, which is
        // written into the SQL as text in the default DateTime format.
        strwhe += " AND b.EndTime>'" + DateTime.Now + "'and a.UserId=" + cookie.CkeSession["UiUid"];
        strwhe += strWhere;
        FenYe1.Where = strwhe + " ORDER BY EndTime DESC";
        FenYe1.TableName = "detailCoupon as a left join shopCoupon as b on a.CpId=b.Cid ";
        // CouponType2 is the display label, and the raw CouponType number is selected as well.
        string strfiled = "b.CId,b.CouponName,b.FaceValue,case b.CouponType when 0 then '达到多少减多少' when 1 then '现金抵用券' else '折扣' end as CouponType2,b.CouponType,EndTime,a.DCode,a.surplus,a.Cpid";
        FenYe1.ArrFile = strfiled;
        FenYe1.Count = Convert.ToInt32(clsCommon.CountTable("UserInfoCountTn", FenYe1.TableName, strwhe, "a.Did"));
        FenYe1.Type = 5;
        FenYe1.PageCount = 18;
        FenYe1.dataBind();
    }
}
