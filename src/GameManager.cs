using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide state: the playing character, mode flags, and the effects played in the level.
/// </summary>
public class GameManager : PersistentSingleton<GameManager>
{
    // The character being played; set when LevelManager spawns it.
    public CharacterBehavior Player;

    public bool OpenEditUI;
    public bool InEditNew;
    public bool StoryMode;
    public bool Paused;
    public bool CanMove = true;
    public bool ViveState;
    public bool iphonex;
    public bool HardModeSel;
    public float GlobalScale = 1f;

    // The role (and so the skill) of the player.
    public RoleType CurrentPlayerIndex;

    // Effect prefabs by index (PublicDefinition.signType names some of them).
    public GameObject[] Effects;
    // Effect prefabs by EffectObjType.
    public GameObject[] TypeEffects;
    // Prefabs of the pooled block effects.
    public GameObject BonusEffect;
    public GameObject TimeEffect;

    private List<GameObject> _bonusPool = new List<GameObject>();
    private List<GameObject> _timePool = new List<GameObject>();

    /// <summary>
    /// Puts count copies of Effects[index] at the place and returns the last one (null without a prefab).
    /// </summary>
    public GameObject PlayEffect(int index, Vector3 pos, Quaternion rot, int count = 1)
    {
        GameObject effect = null;
        for (int i = 0; i < count; i++)
        {
            effect = Spawn(Effects, index, pos, rot);
        }
        return effect;
    }

    public GameObject PlayEffect(EffectObjType type, Vector3 pos, Quaternion rot)
    {
        return Spawn(TypeEffects, (int)type, pos, rot);
    }

    private GameObject Spawn(GameObject[] prefabs, int index, Vector3 pos, Quaternion rot)
    {
        if (prefabs == null || index < 0 || index >= prefabs.Length || prefabs[index] == null)
        {
            AgentTools.DebugLogWarnTime("No effect prefab at " + index);
            return null;
        }
        return Instantiate(prefabs[index], pos, rot);
    }

    /// <summary>
    /// An inactive copy of BonusEffect for the caller to place and show.
    /// </summary>
    public GameObject GetIdleBonusEffect()
    {
        return GetIdle(_bonusPool, BonusEffect);
    }

    public GameObject GetIdleTimeEffect()
    {
        return GetIdle(_timePool, TimeEffect);
    }

    // The pool grows by one copy when every copy is in use.
    private GameObject GetIdle(List<GameObject> pool, GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        // A copy whose animation destroyed it leaves the pool.
        pool.RemoveAll(o => o == null);
        foreach (GameObject obj in pool)
        {
            if (!obj.activeSelf)
            {
                return obj;
            }
        }
        GameObject copy = Instantiate(prefab);
        copy.SetActive(false);
        pool.Add(copy);
        return copy;
    }

    /// <summary>
    /// Sends an event with one key and value to the analytics service.
    /// </summary>
    public void UmengEventKeyValue(string ev, string key, string value)
    {
        Umeng.Event(ev, key, value);
    }
}
