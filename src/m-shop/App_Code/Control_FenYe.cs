/*
 * Pages through a query and binds one page to a sibling DataGrid or DataList. Its settings live in
 * ViewState so they survive postbacks, while the current page number sits in Session under the key
 * held in CkeFrist. Page_Command moves that number, and Bind reads it back, clamps it and fills
 * the grid with a MySQL LIMIT query. Count is not computed here, so the host page must set it to
 * the number of rows the query returns.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using SengGuipin;

/// <summary>
/// 分页控件：把 SELECT ArrFile FROM TableName Where 的一页绑定到 GridName 指定的控件
/// </summary>
public class Control_FenYe : UserControl
{
    protected Literal LitInfo;

    /// <summary>
    /// Session wrapper that holds the current page number between requests.
    /// </summary>
    clsCookie cookie = new clsCookie();

    /// <summary>驻留当前页码的名称</summary>
    public string CkeFrist { get { return (string)ViewState["CkeFrist"]; } set { ViewState["CkeFrist"] = value; } }
    /// <summary>要绑定的DataGrid或DataList的ID</summary>
    public string GridName { get { return (string)ViewState["GridName"]; } set { ViewState["GridName"] = value; } }
    public string Where { get { return (string)ViewState["Where"]; } set { ViewState["Where"] = value; } }
    public string TableName { get { return (string)ViewState["TableName"]; } set { ViewState["TableName"] = value; } }
    /// <summary>要选出的字段</summary>
    public string ArrFile { get { return (string)ViewState["ArrFile"]; } set { ViewState["ArrFile"] = value; } }
    /// <summary>每页的记录数</summary>
    public int PageCount { get { return ViewState["PageCount"] == null ? 10 : (int)ViewState["PageCount"]; } set { ViewState["PageCount"] = value; } }
    /// <summary>记录总数</summary>
    public int Count { get { return ViewState["Count"] == null ? 0 : (int)ViewState["Count"]; } set { ViewState["Count"] = value; } }
    /// <summary>5：从表中直接选出字段</summary>
    public int Type { get { return ViewState["Type"] == null ? 5 : (int)ViewState["Type"]; } set { ViewState["Type"] = value; } }

    public void dataBind()
    {
        Bind();
    }

    public void ListBind()
    {
        Bind();
    }

    protected void Page_Command(object sender, CommandEventArgs e)
    {
        // Prev on page 1 stores 0 and Next on the last page stores Pages()+1; CurrentPage clamps
        // either back into 1..Pages() when it is next read.
        int page = CurrentPage();
        switch (e.CommandName)
        {
            case "First": page = 1; break;
            case "Prev": page--; break;
            case "Next": page++; break;
            case "Last": page = Pages(); break;
        }
        cookie.AddCkeSession(CkeFrist, page.ToString());
        Bind();
    }

    private int Pages()
    {
        // Ceiling division with a floor of one page: Count 25 at PageCount 10 gives (25+9)/10 = 3,
        // and Count 0 still gives 1.
        return Math.Max(1, (Count + PageCount - 1) / PageCount);
    }

    private int CurrentPage()
    {
        int page;
        int.TryParse(cookie.CkeSession[CkeFrist], out page);
        return Math.Min(Math.Max(page, 1), Pages());
    }

    private void Bind()
    {
        int page = CurrentPage();
        // GridName is looked up in the naming container that holds this control, so the grid must
        // sit beside it, not inside it.
        BaseDataList grid = (BaseDataList)NamingContainer.FindControl(GridName);
        // Page 3 at ten rows per page yields LIMIT 20,10.
        grid.DataSource = clsSqlConn.GetDataTable("SELECT " + ArrFile + " FROM " + TableName + " " + Where + " LIMIT " + (page - 1) * PageCount + "," + PageCount);
        grid.DataBind();
        LitInfo.Text = "共 " + Count + " 条记录　第 " + page + "/" + Pages() + " 页";
    }
}
