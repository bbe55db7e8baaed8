/*
 * Base page for member pages, offering a login check, configuration and template reads,
 * single-field lookups and adding products to the cart. Login state is the UiUid Session value
 * that _Default sets. Across calls, buyCart keeps the open order id under BuyCar and the ids of
 * added lines under BuyProId.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web.UI;
using mttShopBL;
using SengGuipin;

/// <summary>
/// 会员中心页面的基类
/// </summary>
public class conn : Page
{
    /// <summary>
    /// 会员是否已登录
    /// </summary>
    public bool IsLogin()
    {
        string uid = new clsCookie().CkeSession["UiUid"];
        // Null and empty both mean not logged in.
        return uid != null && uid != "";
    }

    /// <summary>
    /// 网站变量
    /// </summary>
    public string VarValue(string name)
    {
        return ConfigurationManager.AppSettings[name];
    }

    /// <summary>
    /// 读取模板文件的内容
    /// </summary>
    public string tempSplit(string fileName)
    {
        return File.ReadAllText(Server.MapPath("~/template/" + fileName));
    }

    /// <summary>
    /// 读取会员的某一字段
    /// </summary>
    public string getUserField(string uid, string field)
    {
        // uid is placed in the WHERE text as given and field becomes the select list; no row or a
        // failed query gives "".
        DataTable dt = BLUserInfo.getDtb("getUserFieldTn", "WHERE Uid=" + uid, field);
        if (dt == null || dt.Rows.Count == 0)
        {
            return "";
        }
        return dt.Rows[0][0].ToString();
    }

    /// <summary>
    /// 网站基本设置
    /// </summary>
    public DataTable webBase()
    {
        return BLwebBase.getDtb("webBaseTn", "", "*");
    }

    /// <summary>
    /// 随机激活码
    /// </summary>
    public static string strRand()
    {
        // 32 hex digits with no hyphens.
        return Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// 把产品放入会员未付款的订单，blGo为true时转到购物车
    /// </summary>
    public void buyCart(string proId, bool blGo)
    {
        clsCookie cookie = new clsCookie();
        string BuyCar = cookie.CkeSession["BuyCar"];
        // The order is created once per session, and later calls reuse the stored id.
        if (BuyCar == null || BuyCar == "")
        {
            Md_shopCart mShopCart = new Md_shopCart();
            // The order number is the local time as 14 digits followed by the member id.
            mShopCart.shopNo = DateTime.Now.ToString("yyyyMMddHHmmss") + cookie.CkeSession["UiUid"];
            mShopCart.UserId = Convert.ToInt32(cookie.CkeSession["UiUid"]);
            mShopCart.UserName = cookie.CkeSession["UiUserName"];
            mShopCart.shopStatus = "1";
            BuyCar = BLshopCart.Insert(mShopCart).ToString();
            cookie.AddCkeSession("BuyCar", BuyCar);
        }
        DataTable dt = clsSqlConn.GetDataTable("SELECT oldPrice FROM proInfo WHERE Uid=" + Convert.ToInt32(proId));
        Md_detailCart mDetail = new Md_detailCart();
        mDetail.shopId = Convert.ToInt32(BuyCar);
        mDetail.proId = Convert.ToInt32(proId);
        mDetail.buyNum = 1;
        // oldPrice times the member's BaseMemo factor, rounded to cents: 120 at 0.9 gives 108.
        mDetail.buyPrice = Math.Round(Convert.ToDouble(dt.Rows[0][0]) * Convert.ToDouble(cookie.CkeSession["UiBaseMemo"]), 2);
        // Each call adds a new line with quantity 1, even for a product already in the order.
        int sid = BLdetailCart.Insert(mDetail);
        string BuyProId = cookie.CkeSession["BuyProId"];
        if (BuyProId == null || BuyProId == "")
        {
            BuyProId = ",";
        }
        // Ids are kept as ",12,15,", led and ended by commas, so any id can be matched as ",id,".
        cookie.AddCkeSession("BuyProId", BuyProId + sid + ",");
        if (blGo)
        {
            Response.Redirect("shopCart.aspx");
        }
    }
}
