/*
 * Plain serializable records for stages, levels and shop items. Each record type has a wrapper
 * class whose only field is an array named frames, so a whole table can be deserialized as one
 * object.
 */
using System;

[Serializable]
public class StageData
{
    public int ID;
    public string Name;
    public int SceneID;
    public string Description;
    public int UnlockByLevels;
    public int UnlockByStars;
    public float UnlockByPrice;
    public int LevelBegin;
    public int LevelEnd;
}

[Serializable]
public class LevelData
{
    public int ID;
    public int Guide;
    public string MapPath;
    public string Name;
    public int InitLife;
    public int TimeLimit;
    public int Item1;
    public int Item2;
    public int Item3;
    public int SkillID;
}

[Serializable]
public class ShopData
{
    public int ID;
    public int Type;
    public string Description;
    public string Name;
    public float Price;
    public int Coin;
    public int Rent;
    public int Num;
    public int Hot;
}


[Serializable]
public class StageDataMap
{
    /// <summary>
    /// Stays null until it is assigned or filled by deserialization, so readers should expect null
    /// as well as an empty array.
    /// </summary>
    public StageData[] frames;
}

[Serializable]
public class LevelDataMap
{
    public LevelData[] frames;
}

[Serializable]
public class ShopDataMap
{
    public ShopData[] frames;
}
