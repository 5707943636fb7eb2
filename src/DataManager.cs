using System;
using UnityEngine;

/// <summary>
/// What is saved of the player: coins and the props owned (by prop index of the shop data).
/// </summary>
[Serializable]
public class UserData
{
    public int Money;
    public bool[] Props;
}

/// <summary>
/// The game data: the player's full health, the shop data (Resources/ShopData) and the saved user
/// data (PlayerPrefs "UserData", encrypted by the scene's Encryptor).
/// </summary>
public class DataManager : PersistentSingleton<DataManager>
{
    private const string UserDataKey = "UserData";

    // The player's full health (the laser deals all of it).
    public int Health = 3;
    // Coins of a new user.
    public int StartMoney = 100;

    // What Thief leaves of the points.
    public static int DataOffset = 0;

    private ShopDataMap _shopData;
    private UserData _user;

    public bool HasProp(int index)
    {
        bool[] props = User.Props;
        return index < props.Length && props[index];
    }

    /// <summary>
    /// Loaded on first use, after every Awake, so the scene's Encryptor is there to decrypt it.
    /// </summary>
    public UserData User
    {
        get
        {
            if (_user == null)
            {
                LoadUserData();
            }
            return _user;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        LoadShopData();
    }

    private void LoadShopData()
    {
        TextAsset asset = Resources.Load<TextAsset>("ShopData");
        _shopData = asset != null ? JsonUtility.FromJson<ShopDataMap>(asset.text) : null;
        if (_shopData == null || _shopData.frames == null)
        {
            AgentTools.DebugLogErrorTime("ShopData not found");
            _shopData = new ShopDataMap { frames = new ShopData[0] };
        }
    }

    public int GetShopItemCountByType(EShopType type)
    {
        int count = 0;
        foreach (ShopData data in _shopData.frames)
        {
            if (data.Type == (int)type)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The index-th item of that type, or null.
    /// </summary>
    public ShopData GetShopDataByTypeAndIndex(EShopType type, int index)
    {
        foreach (ShopData data in _shopData.frames)
        {
            if (data.Type == (int)type && index-- == 0)
            {
                return data;
            }
        }
        return null;
    }

    public int GetRealMoney()
    {
        return User.Money;
    }

    public void SaveUserData()
    {
        string json = JsonUtility.ToJson(User);
        // Without an Encryptor in the scene the data is saved as plain JSON.
        PlayerPrefs.SetString(UserDataKey, Encryptor.GetInstance() != null ? Encryptor.Encrypt(json) : json);
        PlayerPrefs.Save();
    }

    private void LoadUserData()
    {
        string saved = PlayerPrefs.GetString(UserDataKey, string.Empty);
        if (saved.Length > 0)
        {
            try
            {
                string json = Encryptor.GetInstance() != null ? Encryptor.Decrypt(saved) : saved;
                // Data saved on another device keeps that device's id after the JSON: it is refused.
                if (json.TrimEnd().EndsWith("}"))
                {
                    _user = JsonUtility.FromJson<UserData>(json);
                }
            }
            catch (Exception e)
            {
                AgentTools.DebugLogWarnTime("UserData unreadable: " + e.Message);
            }
        }
        if (_user == null)
        {
            _user = new UserData { Money = StartMoney };
        }
        // One owned flag per shop prop.
        bool[] props = _user.Props;
        Array.Resize(ref props, GetShopItemCountByType(EShopType.E_SHOP_T_PROP));
        _user.Props = props;
    }
}
