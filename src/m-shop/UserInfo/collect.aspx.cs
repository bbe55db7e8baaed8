/*
 * Shows the user's saved products. Their ids are kept as a comma-wrapped list in the user's proSc
 * field. showList strips the outer commas to build an IN filter over proInfo, and Page_PreRender
 * prices each row with the session discount factor. Selecting a row adds the product to the cart;
 * deleting removes its id from proSc and rebinds.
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

public partial class UserInfo_collect : conn
{
    clsCookie cookie = new clsCookie();
    protected void Page_Load(object sender, EventArgs e)
    {
        PageLeft.pageType = 8;//设置左边菜单类型
        if (!IsPostBack)
        {
            showList("");
        }
    }

    private void Page_PreRender(object sender, EventArgs e)
    {
        for (int i = 0; i < DataGrid1.Items.Count; i++)
        {
            Literal Lit1=(Literal)DataGrid1.Items[i].FindControl("LitPrice");
            Literal oldPrice = (Literal)DataGrid1.Items[i].FindControl("oldPrice");
            // Member price is the original price times UiBaseMemo, e.g. 100 × 0.9 shows 90.00.
            double price = Convert.ToDouble(oldPrice.Text) * Convert.ToDouble(cookie.CkeSession["UiBaseMemo"]);
            Lit1.Text = "商品原价：" + oldPrice.Text + "&nbsp;&nbsp;您的价格：" + price.ToString("0.00");
        }
    }
    protected void showList(string strWhere)
    {
        string proSc = getUserField(cookie.CkeSession["UiUid"], "proSc");
        if (proSc.Length > 1)
        {
            // Drops the first and last characters, e.g. ",12,7," becomes "12,7".
            proSc = proSc.Substring(1, proSc.Length - 2);
        }
        string where = " WHERE Uid in (" + proSc + ") " + strWhere;
        
        FenYe1.CkeFrist = "User_Collect";
        FenYe1.GridName = "DataGrid1";
        string TableName = "proInfo";
        FenYe1.Where = where + " ORDER BY Sort";
        FenYe1.Count = Convert.ToInt32(clsCommon.CountTable("showlinkTn", TableName, where, "Uid"));
        FenYe1.TableName = TableName;
        FenYe1.ArrFile = "proTitle,oldPrice,Uid";
        FenYe1.PageCount = 18;
        FenYe1.Type = 5;
        FenYe1.dataBind();
        // Confirm prompts are attached after each bind, once per row's delete button.
        for (int i = 0; i < DataGrid1.Items.Count; i++)
        {
            LinkButton link = (LinkButton)DataGrid1.Items[i].FindControl("btnDel");
            clsJavaScript.ShowConfirm(link, "确认删除！");//弹出删除确认
        }
    }
    protected void DataGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Literal Uid = (Literal)DataGrid1.SelectedItem.FindControl("Uid");
        // Passes the product id of the selected row to buyCart.
        buyCart(Uid.Text, true);
    }
   
    protected void DataGrid1_DeleteCommand(object sender, DataGridCommandEventArgs e)
    {
        string proSc = getUserField(cookie.CkeSession["UiUid"], "proSc");
        Literal Uid = (Literal)e.Item.FindControl("Uid");
        // Replacing ",id," with "," keeps the list comma-wrapped, e.g. removing 7 from ",12,7,"
        // gives ",12,".
        proSc = proSc.Replace("," + Uid.Text + ",", ",");

        Md_UserInfo md = new Md_UserInfo();
        md.proSc = proSc;
        BLUserInfo.Update(md, "WHERE Uid=" + cookie.CkeSession["UiUid"]);
        showList("");
    }
}
