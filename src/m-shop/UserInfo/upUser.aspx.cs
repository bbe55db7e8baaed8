/*
 * Edits the signed-in user's profile. ShowList loads the user row joined to BaseTable for the
 * level name. BtnArchive_Click checks the birthday and the optional new password, then updates
 * mobile and sex, plus birthday and password hash when they are given. It then redirects back so
 * the page reloads with the saved values.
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

public partial class UserInfo_upUser : conn
{
    clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        PageLeft.pageType = 2;//显示定单中心
        if (!IsPostBack)
        {
            // The sex list is filled before ShowList so its items exist when one is selected.
            clsDropList.DropSex(DropSex);
            ShowList();
        }
    }

    protected void ShowList()
    {
        if (cookie.CkeSession["UiUid"] == null || cookie.CkeSession["UiUid"] == "")
        {
            return ;
        }
        // The join on HeadFlag supplies the member level name shown read-only.
        string tablename = " as a left join BaseTable as b on a.HeadFlag=b.BaseNo WHERE a.Uid=" + cookie.CkeSession["UiUid"];
        string fieldName = "a.UserName,a.Upwd,a.Mail,b.BaseName,a.Birthday,a.Mobile,a.Sex";
        DataTable dt = BLUserInfo.getDtb("getDtbTn", tablename, fieldName);
        if (dt == null)
        {
            return;
        }
        if (dt.Rows.Count > 0)
        {
            txtUserName.Text = dt.Rows[0]["UserName"].ToString();
            PassWord.Text = dt.Rows[0]["Upwd"].ToString();
            txtMail.Text = dt.Rows[0]["Mail"].ToString();
            LitHeadFlag.Text = dt.Rows[0]["BaseName"].ToString();
            txtBirthday.Text = dt.Rows[0]["Birthday"].ToString();
            txtMobile.Text = dt.Rows[0]["Mobile"].ToString();
            // "女" (female) selects the second item of the sex list.
            if (dt.Rows[0]["Sex"].ToString() == "女")
            {
                DropSex.Items[1].Selected = true;
            }
            else
            {
                DropSex.Items[0].Selected = false;
            }
        }
    }

    protected void BtnArchive_Click(object sender, EventArgs e)
    {
        // Keeps DateTime's default when the field is blank; it is used only when a birthday was
        // entered.
        DateTime dt = new DateTime();
        if (txtBirthday.Text.Trim() != "")
        {
            try
            {
                dt = Convert.ToDateTime(txtBirthday.Text);
            }
            catch
            {
                clsJavaScript.Show("出生时期格式错误！");
                return;
            }
        }
        // Blank keeps the current password; otherwise at least 6 characters are needed, so "12345"
        // is rejected and "123456" accepted.
        if (txtUpwd.Text.Trim() != "")//如果不为空就表示修改
        {
            if (txtUpwd.Text.Length < 6)
            {
                clsJavaScript.Show("密码长必须大于6\n不修改请留空");
                return;
            }
        }

        Md_UserInfo md = new Md_UserInfo();
        if (txtBirthday.Text.Trim() != "")
        {
            md.Birthday = clsCommon.strDate(dt);
        }
        md.Mobile = txtMobile.Text;
        md.Sex = DropSex.SelectedItem.Text;

        if (txtUpwd.Text.Trim() != "")
        {
            // Stores the clsCommon.strMd5 result of the trimmed input, not the text itself.
            md.Upwd = clsCommon.strMd5(txtUpwd.Text.Trim());
        }

        string where = "where Uid=" + cookie.CkeSession["UiUid"];
        BLUserInfo.Update(md, where);
        // The redirect reloads the page fresh, so ShowList displays the saved values.
        clsJavaScript.ShowAndRedirect("资料修改成功!", "upUser.aspx");
    }
}
