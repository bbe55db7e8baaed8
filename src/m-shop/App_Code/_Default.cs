/*
 * Handles the login button. It looks the member up by name, compares the MD5 of the password, and
 * copies the member's details into Session for the other pages. It then sends activated members to
 * the member centre and the rest to the activation page.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using mttShopBL;
using SengGuipin;

/// <summary>
/// 会员登录
/// </summary>
public class _Default : conn
{
    protected TextBox txtUserName;
    protected TextBox txtUpwd;
    protected Button btnLogin;
    protected HtmlForm form1;

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        if (txtUserName.Text.Trim() == "" || txtUpwd.Text == "")
        {
            clsJavaScript.Show("请输入用户名和密码！");
            return;
        }
        // Appended after FROM UserInfo, this aliases the table and joins BaseTable to fetch
        // BaseMemo, the price factor buyCart uses; the trimmed name goes in as @p0.
        string strWhere = " as a left join BaseTable as b on a.HeadFlag=b.BaseNo WHERE a.UserName=@p0";
        DataTable dt = BLUserInfo.getDtb("LoginTn", strWhere, "a.Uid,a.UserName,a.Upwd,a.Mail,a.NikName,a.Points,a.Money,a.IsJifo,b.BaseMemo", txtUserName.Text.Trim());
        // A failed query, an unknown name and a wrong password all give the same message.
        if (dt == null || dt.Rows.Count == 0 || dt.Rows[0]["Upwd"].ToString() != clsCommon.strMd5(txtUpwd.Text.Trim()))
        {
            clsJavaScript.Show("用户名或密码错误！");
            return;
        }
        DataRow row = dt.Rows[0];
        clsCookie cookie = new clsCookie();
        cookie.AddCkeSession("UiUid", row["Uid"].ToString());
        cookie.AddCkeSession("UiUserName", row["UserName"].ToString());
        cookie.AddCkeSession("UiMail", row["Mail"].ToString());
        cookie.AddCkeSession("UiNikName", row["NikName"].ToString());
        // Kept to two decimals, so 70 is stored as 70.00.
        cookie.AddCkeSession("UiPoints", Convert.ToDouble(row["Points"]).ToString("0.00"));
        cookie.AddCkeSession("UiMoney", Convert.ToDouble(row["Money"]).ToString("0.00"));
        cookie.AddCkeSession("UiBaseMemo", row["BaseMemo"].ToString());
        cookie.AddCkeSession("UiIsJifo", Convert.ToBoolean(row["IsJifo"]).ToString());
        if (Convert.ToBoolean(row["IsJifo"]))
        {
            Response.Redirect("UserInfo/");
        }
        else
        {
            Response.Redirect("UserInfo/Nojifo.aspx");
        }
    }
}
