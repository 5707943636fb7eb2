/// <summary>
/// E_SHOP_T_NONE comes first, so it is the default value zero.
/// </summary>
public enum EShopType {
	E_SHOP_T_NONE,
	E_SHOP_T_PROP,//道具
	E_SHOP_T_POWERS,//力量
	E_SHOP_T_COIN,//金币
	E_SHOP_T_HP,//生命值
	E_SHOP_T_NOAD_IAP,//去广告
}
