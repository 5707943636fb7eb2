/*
 * Plain serializable data records with no behavior. MapConfig keeps a map name, a world index and
 * one string per named position entry. NpcData nests GuideInfo entries, each pairing a map name
 * with a TalkData array. MyList wraps an array of MapAtrr records.
 */
using UnityEngine;

[System.Serializable]
public class MapConfig {
	public string mapName;
	public string roadsPos;
	public string monsterPos;
	public string goldPos;
	public string bazzPos;
	public string bloodPos;
	public string crossPos;
	public string hidePos;
	public string pushPos;
	public string savePos;
	public string startPos;
	public string endPos;
	public string hurtPos;
	public string bazz1Pos;
	public string woniuPos;
	public string dnsPos;
	public string lsPos;
	public string msPos;
	public string rsPos;
	public string centerPos;
	public string clockPos;
	public string kaiguan1Pos;
	public string kaiguan2Pos;
	public string kaiguan3Pos;
	public string kaiguan4Pos;
	public string chuansongdaiPos;
	public string guaiwu1Pos;
	public string guaiwu2Pos;
	public string guaiwu3Pos;
	public string guaiwu4Pos;
	public string guaiwu5Pos;
	public string guaiwu6Pos;
	public string cubehPos;
	public string floatupPos;
	public string cubeePos;
	public string cubefPos;
	public string qiaoqiaoPos;
	public string ballPos;
	public string guaiwu7Pos;
	public string routePos;
	public string kaiguan5Pos;
	public string linemovePos;
	public string movingplatfPos;
	public string bgPos;
	public string maskPos;
	public string spiderPos;
	public string horiLinePos;
	public string dir1Pos;
	public string dir2Pos;
	public string fukuaiPos;
	public string lvdaiPos;
	public string yanjiangPos;
	public string fengguncaoPos;
	public string liushaPos;
	public string zhouyuPos;
	public string huopaoPos;
	public string jiguangPos;
	public string xiangziPos;
	public string twoheightPos;
	public string hualunPos;
	public string fakePos;
	public string fanzhuanbanPos;
	public string penquanPos;
	public string pubuPos;
	public string eyuPos;
	public string xiaotouPos;
	public string shengsuoPos;
	public string npcCheckPos;
	/// <summary>
	/// This is a string like the position fields, not a numeric type.
	/// </summary>
	public string worldIndex;
}
[System.Serializable]
public class NpcData
{
	public GuideInfo[] npcDatas;
}
[System.Serializable]
public class GuideInfo
{
	public string mapName;
	public TalkData[] talkDatas;
}
[System.Serializable]
public class TalkData
{
	public int talkId;
	public string roleName;
	/// <summary>
	/// This holds an index rather than the spoken text itself.
	/// </summary>
	public int talkStringIndex;
}

[System.Serializable]
public class MapAtrr
{
public	string id;
public	string path;
	public string name;
	/// <summary>
	/// The counters and version are ints, while the id is a string.
	/// </summary>
	public	int download;
public	int favorite;
public	int play_times;
public string icon;
public	string device_id;
	public int version;	

}
[System.Serializable]
public class MyList
{
	/// <summary>
	/// JsonUtility cannot read a bare top-level JSON array, so a wrapper class with an array field
	/// is needed to load a list this way.
	/// </summary>
	public MapAtrr[] maplist;
}
