/*
 * Context for the shop menu that stores a shop type and a view type given at construction, each
 * defaulting to its NONE value.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIShopViewContext : BaseContext
{
    public EShopType eShopType;
    public UIViewType eBackUIType;
    public UIShopViewContext(EShopType _type = EShopType.E_SHOP_T_NONE, UIViewType _eBackUIType = UIViewType.E_UI_NONE)
        : base(UIType.ShopMenu)
    {
        eShopType = _type;
        eBackUIType = _eBackUIType;
    }
}
