/*
 * Lists the signed-in user's top-up records from the Prepaid table, newest Uid first, through the
 * FenYe1 pager.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SengGuipin;
using mttShopBL;

public partial class UserInfo_PrepaidList : conn
{
    clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        PageLeft.pageType = 4;//设置左边菜单类型
        if (!IsPostBack)
        {
            ShowList();
        }
    }

    private void ShowList()
    {
        // With no user id in the session the grid is left unbound.
        if (cookie.CkeSession["UiUid"] == null || cookie.CkeSession["UiUid"] == "")
        {
            return;
        }
        
        FenYe1.CkeFrist = "User_PrepaidList";
        FenYe1.GridName = "DataGrid1";
        string TableName = "Prepaid";
        // The same clause is used for the row count and, with ORDER BY, for the listing.
        string where = " WHERE Userid=" + cookie.CkeSession["UiUid"] + " ";
        FenYe1.Where = where + " ORDER BY Uid DESC";
        FenYe1.Count = Convert.ToInt32(clsCommon.CountTable("showlinkTn", TableName, where, "Uid"));
        FenYe1.TableName = TableName;
        FenYe1.ArrFile = "Money,beizhu,Ptime,Uid";
        FenYe1.Type = 5;
        FenYe1.dataBind();
    }
}
