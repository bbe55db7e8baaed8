/*
 * Code-behind for the member centre's header, footer and left menu; only the menu carries logic.
 */
using System;
using System.Web.UI;

/// <summary>
/// 会员中心的页头
/// </summary>
public class UserInfo_temp_top : UserControl
{
}

/// <summary>
/// 会员中心的页脚
/// </summary>
public class UserInfo_temp_bottom : UserControl
{
}

/// <summary>
/// 会员中心的左边菜单，pageType为当前页面的类型
/// </summary>
public class UserInfo_temp_UserLeft : UserControl
{
    public int pageType = 0;

    protected string Menu(int type, string url, string name)
    {
        // The entry whose type equals pageType gets class "on" and bold text, so with pageType 2,
        // Menu(2, "Exchange.aspx", name) is the one highlighted.
        if (type == pageType)
        {
            return "<li class=\"on\"><b><a href=\"/UserInfo/" + url + "\">" + name + "</a></b></li>";
        }
        return "<li><a href=\"/UserInfo/" + url + "\">" + name + "</a></li>";
    }
}
