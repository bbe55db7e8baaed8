/*
 * Member centre home page: it sets the left menu to type 1 and, on first load, fills a literal
 * from the userindex.htm template via tempSplit.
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

public partial class UserInfo_Default : conn
{
    clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            PageLeft.pageType = 1;//显示定单中心

            LitUserIndex.Text = tempSplit("userindex.htm");
        }
    }
}
