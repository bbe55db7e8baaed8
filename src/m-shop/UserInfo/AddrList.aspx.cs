/*
 * Manages the signed-in user's shipping addresses. A paged grid lists the Addr rows whose UserId
 * matches the session user, and a form beside it edits the selected row.
 * DataGrid1_SelectedIndexChanged stores the chosen row index in the cookie session. On every
 * request, Page_PreRender reads that index back, reselects the row and copies its cells into the
 * form. Insert, edit and delete each rebind through showList before PreRender runs, so the form
 * always shows the rebound grid's selection.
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

public partial class UserInfo_AddrList : conn
{
    /// <summary>
    /// Province and city of the selected row, filled in Page_PreRender for use by the page markup.
    /// </summary>
    protected string Asheng = "";
    protected string ACity = "";
    clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request, postbacks included, unlike the binding below.
        PageLeft.pageType = 13;//设置左边菜单类型
        if (!IsPostBack)
        {
            string strWhere = "";
            showList(strWhere);
            // Attaches a confirmation prompt to the delete button, only on the first load.
            clsJavaScript.ShowConfirm(BtnDelete, "确认删除！");
        }
    }

    /// <summary>
    /// Runs after any click handler has rebound the grid, so the form is filled from the fresh
    /// rows.
    /// </summary>
    private void Page_PreRender(object sender, EventArgs e)
    {
        if (DataGrid1.Items.Count > 0)
        {
            int i_Select = 0;
            // With no stored value the first row is selected.
            if (cookie.CkeSession["UserInfo_SelectLine"] != "" && cookie.CkeSession["UserInfo_SelectLine"] != null)
            {
                i_Select = Convert.ToInt32(cookie.CkeSession["UserInfo_SelectLine"]);
            }
            // Clamps a stale index after rows disappear, e.g. stored 5 with 3 rows left gives 2,
            // the last row.
            if (i_Select >= DataGrid1.Items.Count)//检测已选择行是否越界
            {
                i_Select = DataGrid1.Items.Count - 1;
            }
            DataGrid1.SelectedIndex = i_Select;
            txtAUserName.Text = DataGrid1.SelectedItem.Cells[3].Text;
            // Empty grid cells render as &nbsp;, which is stripped so the optional phone and
            // postcode show blank.
            txtAtel.Text = DataGrid1.SelectedItem.Cells[4].Text.Replace("&nbsp;", "");
            txtAmobile.Text = DataGrid1.SelectedItem.Cells[5].Text;
            txtAcode.Text = DataGrid1.SelectedItem.Cells[6].Text.Replace("&nbsp;", "");
            // Hidden literals in the row template carry the raw column values that have no plain
            // cell.
            Literal LitAsheng = (Literal)DataGrid1.SelectedItem.FindControl("LitAsheng");
            Literal LitAcity = (Literal)DataGrid1.SelectedItem.FindControl("LitAcity");
            Literal LitAadd = (Literal)DataGrid1.SelectedItem.FindControl("LitAadd");
            Asheng = LitAsheng.Text;
            ACity = LitAcity.Text;
            txtAadd.Text = LitAadd.Text;
            Literal lit2 = (Literal)DataGrid1.SelectedItem.FindControl("blDefault");
            // The literal must hold text Convert.ToBoolean accepts, such as "True" or "False".
            ChkblDefault.Checked = Convert.ToBoolean(lit2.Text);
        }
    }

    protected void DataGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Persists the selection across postbacks for Page_PreRender to read back.
        cookie.AddCkeSession("UserInfo_SelectLine", DataGrid1.SelectedIndex.ToString());
        
    }
    /// <summary>
    /// strWhere is appended straight after the user filter, so a non-empty value must begin with "
    /// AND"; every caller here passes "".
    /// </summary>
    protected void showList(string strWhere)
    {
        FenYe1.CkeFrist = "User_Addr";//放到驻留中
        FenYe1.GridName = "DataGrid1";//当前GridView控件名
        // The same clause, without ORDER BY, is passed to the row count below so the pager total
        // matches the listed rows.
        string where = " WHERE UserId=" + cookie.CkeSession["UiUid"];
        where += strWhere;
        FenYe1.Where = where + " ORDER BY Aid DESC";
        FenYe1.TableName = "Addr";
        // blDefault2 turns the stored flag '1' into a display label; other values show nothing.
        string Aridfile = "UserId,AUserName,Amobile,Acode,Asheng,Acity,Aadd,blDefault,Atel,case blDefault when '1' then '默认' else '' end as blDefault2,Aid";
        FenYe1.PageCount = 18;
        FenYe1.ArrFile = Aridfile;
        // The total count drives the pager, which shows 18 rows a page.
        FenYe1.Count = Convert.ToInt32(clsCommon.CountTable("AddrCountTn", FenYe1.TableName, where, "Aid"));
        FenYe1.Type = 5; //从数据库中直接选出GridView需要显示的字段
        FenYe1.dataBind();
    }

    protected void BtnInsert_Click(object sender, EventArgs e)
    {
        if (!yanzhen())
        {
            return;
        }

        Md_Addr md = new Md_Addr();
        md.Aadd = clsCommon.FilterHTML(txtAadd.Text);
        // Province and city are read from the raw posted form values of the drop-downs, not from
        // server controls.
        md.Acity = clsCommon.FilterHTML(Request.Form["DropAcity"]);
        md.Acode = clsCommon.FilterHTML(txtAcode.Text);
        md.Amobile = clsCommon.FilterHTML(txtAmobile.Text);
        md.Asheng = clsCommon.FilterHTML(Request.Form["DropAsheng"]);
        md.Atel = clsCommon.FilterHTML(txtAtel.Text);
        md.AUserName = clsCommon.FilterHTML(txtAUserName.Text);
        md.blDefault = ChkblDefault.Checked;
        // The owner id comes from the session, never from the form.
        md.UserId = Convert.ToInt32(cookie.CkeSession["UiUid"]);
        BLAddr.Insert(md);
        showList("");
    }

    protected void BtnEdit_Click(object sender, EventArgs e)
    {
        if (!yanzhen())
        {
            return;
        }
        Md_Addr md = new Md_Addr();
        md.Aadd = clsCommon.FilterHTML(txtAadd.Text);
        md.Acity = clsCommon.FilterHTML(Request.Form["DropAcity"]);
        md.Acode = clsCommon.FilterHTML(txtAcode.Text);
        md.Amobile = clsCommon.FilterHTML(txtAmobile.Text);
        md.Asheng = clsCommon.FilterHTML(Request.Form["DropAsheng"]);
        md.Atel = clsCommon.FilterHTML(txtAtel.Text);
        md.AUserName = clsCommon.FilterHTML(txtAUserName.Text);
        md.blDefault = ChkblDefault.Checked;
        // The row key is the hidden Uid literal of the item Page_PreRender selected on the
        // previous request.
        Literal Uid = (Literal)DataGrid1.SelectedItem.FindControl("Uid");
        string where = "WHERE Aid=" + Uid.Text;
        BLAddr.Update(md, where);
        showList("");
    }

    protected void BtnDelete_Click(object sender, EventArgs e)
    {
        // Removes whichever row is selected; the client-side confirm from Page_Load runs before
        // the postback.
        Literal Uid = (Literal)DataGrid1.SelectedItem.FindControl("Uid");
        string where = "WHERE Aid=" + Uid.Text;
        BLAddr.Delete(where);
        showList("");
    }




    /// <summary>
    /// Shows an alert and returns false for the first empty field, checked in the order name,
    /// mobile, street. Phone and postcode may be empty.
    /// </summary>
    protected bool yanzhen()
    {
        if (txtAUserName.Text == "")
        {
            clsJavaScript.Show("请输入收货人姓名！");
            return false;
        }
        if (txtAmobile.Text == "")
        {
            clsJavaScript.Show("请输入联系手机！");
            return false;
        }
        if (txtAadd.Text == "")
        {
            clsJavaScript.Show("请输入详细街道！");
            return false;
        }
        return true;
    }
}
