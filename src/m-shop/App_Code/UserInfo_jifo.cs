/*
 * Handles the activation link sent by UserInfo_Nojifo. On the first request it reads jifo,
 * blforget and UserName from the query string and requires blforget to parse as an integer. It
 * then looks for a Jifo row matching all three, passing the mail and code as @p0 and @p1
 * parameters. A match deletes that row, sets IsJifo on the user with that Mail, sets the session
 * flag and redirects to the member home. No match redirects to the root with an error.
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

public class UserInfo_jifo : conn
{
    protected HtmlForm form1;

    clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string jifo = Request.QueryString["jifo"];
            string blfore = Request.QueryString["blforget"];
            string username = Request.QueryString["UserName"];
            int blforget;
            if (!int.TryParse(blfore, out blforget))
            {
                clsJavaScript.ShowAndRedirect("参数错误！", "../");
                return;
            }
            // Missing query values become empty strings before they are bound as parameters.
            username = username ?? "";
            jifo = jifo ?? "";
            string strwhere = "WHERE Mail=@p0 AND jifo=@p1 AND blForget=" + blforget;
            DataTable Dt = BLJifo.getDtb("MailTn", strwhere, "jfId", username, jifo);
            if (Dt == null)
            {
                return;
            }
            if (Dt.Rows.Count > 0)
            {
                // Deleting with the same filter makes the link work once; a second visit finds no
                // row and gets 参数错误.
                BLJifo.Delete(strwhere, username, jifo);
                Md_UserInfo mUserInfo = new Md_UserInfo();
                mUserInfo.IsJifo = true;
                strwhere = "WHERE Mail=@p0";
                BLUserInfo.Update(mUserInfo, strwhere, username);
                cookie.AddCkeSession("UiIsJifo", "True");
                clsJavaScript.ShowAndRedirect("您已经成功的激活了登录邮箱\\n点击回到会员首页！", "../UserInfo/");
            }
            else
            {
                clsJavaScript.ShowAndRedirect("参数错误！", "../");
            }
        }
    }
}
