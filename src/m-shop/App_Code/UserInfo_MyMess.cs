/*
 * Page class whose Page_Load does nothing; it holds only the form1 field and, unlike the other
 * user pages here, derives directly from Page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using mttShopBL;
using SengGuipin;

public class UserInfo_MyMess : System.Web.UI.Page
{
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {


    }
}
