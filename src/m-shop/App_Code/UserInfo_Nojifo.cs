/*
 * Lets a logged-in user resend the mail-address activation message. Page_Load sends visitors who
 * are not logged in to the site root, and otherwise places the session mail, wrapped in red font
 * tags, in strMail. butMail_Click reads the mail server settings and body template from webBase.
 * It then reuses the user's pending code from the Jifo table, or creates and stores a new one.
 * Finally it fills the template placeholders and sends the message to the session mail.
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
public class UserInfo_Nojifo : conn
{
    protected UserInfo_temp_top PageTop;
    protected Button butMail;
    protected HtmlForm Form1;
    protected UserInfo_temp_bottom PageBottom;

    clsCookie cookie = new clsCookie();
    /// <summary>
    /// Holds the red-wrapped session mail and stays empty when no user is logged in.
    /// </summary>
    public string strMail = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsLogin())
        {
            Response.Redirect("/");
        }
        else
        {
            strMail = "<font color=\"red\">" + cookie.CkeSession["UiMail"] + "</font>";
        }

        DataTable Dt = webBase();
    }
    protected void butMail_Click(object sender, EventArgs e)
    {
        // Disabled while sending and re-enabled on every exit path, including both early returns.
        butMail.Enabled = false;
        
        DataTable Dt = webBase();
        if (Dt == null)
        {
            butMail.Enabled = true;
            return;
        }
        if (Dt.Rows.Count > 0)
        {
            string fromEmail = Dt.Rows[0]["FromEmailAddrdss"].ToString();
            string fromEmailName = Dt.Rows[0]["FromEMailUserName"].ToString();
            string fromEmailPsw = Dt.Rows[0]["FromEMailUserPsw"].ToString();
            string emailServerAddress = Dt.Rows[0]["EMailServerAddress"].ToString();
            // The template's {url}, {timenow}, {NikName} and {username} placeholders are replaced
            // below.
            string toWhere = Dt.Rows[0]["toMailFize"].ToString();
            //Jifo
            DataTable jiT = BLJifo.getDtb("notJifoTn", " WHERE UserId=" + cookie.CkeSession["UiUid"] + " AND blForget=0", "Jifo");
            if (jiT == null)
            {
                butMail.Enabled = true;
                return;
            }
            if (jiT.Rows.Count == 0)
            {
                // The new code is stored with blForget false before the mail goes out, so
                // UserInfo_jifo can later match it by mail, code and blForget.
                string jifo = conn.strRand();
                Md_Jifo mJifo = new Md_Jifo();
                mJifo.blForget = false;
                mJifo.Jifo = jifo;
                mJifo.UserId = Convert.ToInt32(cookie.CkeSession["UiUid"]);
                mJifo.Mail = cookie.CkeSession["UiMail"];
                BLJifo.Insert(mJifo);

                // The mail is URL-encoded because it travels as the UserName query value that the
                // jifo page reads back.
                toWhere = toWhere.Replace("{url}", "http://" + Request.Url.Authority + "/UserInfo/jifo.aspx?UserName=" + Server.UrlEncode(cookie.CkeSession["UiMail"]) + "&jifo=" + jifo + "&blforget=0")
                    .Replace("{timenow}", DateTime.Now.ToString("yyyy-MM-dd")).Replace("{NikName}", cookie.CkeSession["UiNikName"])
                    .Replace("{username}", cookie.CkeSession["UiMail"]);
                clsCommon.SendSMTPEMail(emailServerAddress, fromEmail, fromEmailPsw,
                    cookie.CkeSession["UiMail"], "会员激活", toWhere);
            }
            else
            {
                // Same template fill as above, using the stored code from the first matching row
                // instead of a new one.
                toWhere = toWhere.Replace("{url}", "http://" + Request.Url.Authority + "/UserInfo/jifo.aspx?UserName=" + Server.UrlEncode(cookie.CkeSession["UiMail"]) + "&jifo=" + jiT.Rows[0][0].ToString() + "&blforget=0")
                    .Replace("{timenow}", DateTime.Now.ToString("yyyy-MM-dd")).Replace("{NikName}", cookie.CkeSession["UiNikName"])
                    .Replace("{username}", cookie.CkeSession["UiMail"]);
                clsCommon.SendSMTPEMail(emailServerAddress, fromEmail, fromEmailPsw,
                    cookie.CkeSession["UiMail"], "会员激活", toWhere);
            }
        }
        // Shown whenever the settings table was not null, even if it had no rows and no mail was
        // sent.
        clsJavaScript.Show("邮件发送成功,请注意查收！");
        butMail.Enabled = true;
    }
}
