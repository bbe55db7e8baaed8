/*
 * Row models for BL, in which each subclass's public fields are column names and a field left null
 * counts as not set. Fields collects the set ones by reflection, and Values lists their values in
 * the same order. BL uses the pair for INSERT column lists and UPDATE SET clauses.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace mttShopBL
{
    /// <summary>
    /// 实体：字段名即表的列名，为null的字段表示未设置
    /// </summary>
    public class Md
    {
        /// <summary>
        /// 已设置的字段及其值
        /// </summary>
        public Dictionary<string, object> Fields
        {
            get
            {
                Dictionary<string, object> fields = new Dictionary<string, object>();
                foreach (FieldInfo field in GetType().GetFields())
                {
                    // Only null counts as unset, so 0, false and "" are written; this is why the
                    // value-type fields are nullable.
                    if (field.GetValue(this) != null)
                    {
                        fields[field.Name] = field.GetValue(this);
                    }
                }
                return fields;
            }
        }

        /// <summary>
        /// 已设置字段的值，次序同Fields
        /// </summary>
        public object[] Values
        {
            // Calls Fields again, so it lines up with an earlier Fields read only while the same
            // fields stay set.
            get { return new List<object>(Fields.Values).ToArray(); }
        }
    }

    /// <summary>
    /// Field names must match column names exactly, since they go into the SQL as written.
    /// </summary>
    public class Md_Addr : Md
    {
        public int? UserId;
        public string AUserName, Atel, Amobile, Acode, Asheng, Acity, Aadd;
        public bool? blDefault;
    }

    public class Md_UserInfo : Md
    {
        public string Upwd, Birthday, Mobile, Sex, proSc;
        public double? Points, Money;
        public bool? IsJifo;
    }

    public class Md_useInt : Md
    {
        public int? UserId, ExcId;
        public string UserName, beizhu;
        public double? Money;
    }

    public class Md_detailCoupon : Md
    {
        public int? UserId;
        public string UserName;
        public DateTime? BuyTime, useTime;
        public double? surplus;
    }

    public class Md_shopCoupon : Md
    {
        public int? byNum, UsedInt;
    }

    /// <summary>
    /// buyCart fills shopNo, UserId, UserName and shopStatus and leaves the prices null, so those
    /// columns are not written.
    /// </summary>
    public class Md_shopCart : Md
    {
        public string shopNo, UserName, shopStatus;
        public int? UserId, AddrId;
        public double? ShouldPrice, YfPrice, SfPrice, YunFei;
        public DateTime? EndTime;
    }

    public class Md_detailCart : Md
    {
        public int? shopId, proId, buyNum;
        public double? buyPrice;
    }

    public class Md_Integral : Md
    {
        public int? UserId;
        public string UserName, beizhu;
        public double? Money;
    }

    public class Md_Jifo : Md
    {
        public int? UserId;
        public string Mail, Jifo;
        public bool? blForget;
    }

    public class Md_Prepaid : Md
    {
        public int? UserId;
        public string UserName, beizhu;
        public double? Money;
    }
}
