/*
 * Describes the fixed shop: common products and treasure boxes, each exposing SICODE through
 * IShopCornerDesc, plus a list mapping iapcode values to store product ids.
 */
using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_DataTables.Shops
{
    public interface IShopCornerDesc
    {
        int SICODE { get; }
    }

    public class CommonProductDesc : IShopCornerDesc
    {
        /// <summary>
        /// Has a public setter so a serializer can fill it, although the interface requires only a
        /// getter.
        /// </summary>
        public int SICODE { get; set; }
        public ShopCorner corner;
        public string item_name;
        public string icon_name;
        public RewardType itm_type;
        public int itm_v1;
        /// <summary>
        /// The price has the same shape as the item itself: a RewardType and one int value.
        /// </summary>
        public RewardType price_type;
        public int price_v1;
        public int iapcode;
    }

    public class TreasureBoxDesc : IShopCornerDesc
    {
        public int SICODE { get; set; }
        public ShopCorner corner;
        public int bb_id;
        public int orderid;
        public int tcbox_idx;
        public int price_a;
    }

    public class StableIAPCode
    {
        public int iapcode;
        public string mkt_ProductId;
    }

    public class Shop_StableProductsDataTable
    {
        public List<CommonProductDesc> corner_common;
        public List<TreasureBoxDesc> corner_treasurebox;
        public List<StableIAPCode> iapcode_list;
    }
}
