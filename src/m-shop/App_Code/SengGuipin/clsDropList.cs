/*
 * Fills drop-down lists either with fixed items or with the rows of one type from BaseTable.
 */
using System;
using System.Web.UI.WebControls;

namespace SengGuipin
{
    /// <summary>
    /// 下拉列表
    /// </summary>
    public class clsDropList
    {
        public static void DropSex(DropDownList drop)
        {
            // Appends without clearing, so calling this twice lists each choice twice.
            drop.Items.Add("男");
            drop.Items.Add("女");
        }

        /// <summary>
        /// 基础表中某一类型的项目
        /// </summary>
        public static void DropBaseTable(DropDownList drop, string baseType)
        {
            drop.DataSource = clsSqlConn.GetDataTable("SELECT BaseName,BaseNo FROM BaseTable WHERE BaseType='" + baseType + "' ORDER BY BaseNo");
            // The text shows BaseName, while the posted value is BaseNo.
            drop.DataTextField = "BaseName";
            drop.DataValueField = "BaseNo";
            drop.DataBind();
        }
    }
}
