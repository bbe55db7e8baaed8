/*
 * Shows the logged-in user's Integral rows (UId, Money, Beizhu, Ptime) in a grid paged 18 at a
 * time, with the newest Uid first. Page_Load binds the grid on the first request only. ShowList
 * builds the filter from the UiUid session value, counts matching rows with that same filter, then
 * calls dataBind.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SengGuipin;


public class UserInfo_PointsList : conn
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
        PageLeft.pageType = 9;
   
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
        FenYe1.CkeFrist = "User_Points";
        FenYe1.GridName = "DataGrid1";
        // The 1 = 1 term lets every further condition, strWhere included, begin with AND.
        string strwhe = " WHERE 1 = 1 and UserId=" + cookie.CkeSession["UiUid"];
        strwhe += strWhere;
        FenYe1.Where = strwhe + " ORDER BY Uid DESC";
        FenYe1.TableName = "Integral";
        string strfiled = "UId,Money,Beizhu,Ptime";
        FenYe1.PageCount = 18;
        FenYe1.ArrFile = strfiled;
        FenYe1.Count = Convert.ToInt32(clsCommon.CountTable("PointsCountTn", FenYe1.TableName, strwhe, "Uid"));
        FenYe1.Type = 5;
        FenYe1.dataBind();
    }
}
