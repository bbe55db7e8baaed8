/*
 * Lists the logged-in user's useInt records, joined to their shopCoupon, in a grid paged 18 rows
 * at a time with the newest Uid first. Page_Load binds the grid only on the first request and
 * passes an empty extra filter. ShowList sets the paging control's table, fields, filter and row
 * count, then calls dataBind.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


using SengGuipin;


public class UserInfo_ExcList : conn
{
    protected UserInfo_temp_top PageTop;
    protected UserInfo_temp_UserLeft PageLeft;
    protected ScriptManager ScriptManager1;
    protected DataGrid DataGrid1;
    protected Control_FenYe FenYe1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm Form1;
    protected UserInfo_temp_bottom PageBottom;

    protected clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        PageLeft.pageType = 7;
        if (!IsPostBack)
        {
            string strwhere = "";
            ShowList(strwhere);
        }
    }
    /// <summary>
    /// 显示分页
    /// </summary>
    /// <param name="strWhere"></param>
    private void ShowList(string strWhere)
    {
        FenYe1.CkeFrist = "UserExcList";
        FenYe1.GridName = "DataGrid1";
        // The 1 = 1 term lets strWhere and any other condition simply begin with AND.
        string strwhe = " WHERE 1 = 1 and a.UserId=" + cookie.CkeSession["UiUid"];
        strwhe += strWhere;
        FenYe1.Where = strwhe + " ORDER BY a.Uid DESC";
        FenYe1.TableName = "useInt as a left join shopCoupon as b on a.ExcId=b.Cid";
        // CouponType becomes a display label in SQL: 0 and 1 each map to their own label, and
        // every other value maps to 折扣.
        string strfiled = "b.CouponName,case b.CouponType when 0 then '达到多少减多少' when 1 then '现金抵用券' else '折扣' end as CouponType,a.Beizhu,a.Utime,a.Money";
        FenYe1.PageCount = 18;
        FenYe1.ArrFile = strfiled;
        // The count reuses strwhe from before ORDER BY was appended.
        FenYe1.Count = Convert.ToInt32(clsCommon.CountTable("PointsCountTn", FenYe1.TableName, strwhe, "a.Uid"));
        FenYe1.Type = 5;
        FenYe1.dataBind();
    }
}
