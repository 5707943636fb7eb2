using UnityEngine;

/// <summary>
/// Constants shared by the game scripts.
/// </summary>
public static class PublicDefinition
{
    // A cached 0.1 s wait for coroutines.
    public static WaitForSeconds pointOne = new WaitForSeconds(0.1f);

    public const string COLL_TAG_PLAYER = "Player";

    // Indexes of props among the shop's props (ShopData.json).
    public const int PROP_ITEM_EYE = 0;

    // Effect kinds; the value is the index into GameManager.Effects.
    public enum signType
    {
        SIGN_TYPE_GRAB_SKILL,
        SIGN_TYPE_BLOOD,
    }
}
