using UnityEngine;

/// <summary>
/// Values shared between scripts that have no reference to each other.
/// </summary>
public class CacheHandler : Singleton<CacheHandler>
{
    // Set by an editor tool that has taken the current touch.
    public bool swallowInput;
    // Where the last save point the player touched is.
    public Vector3 vivePos;
    // An official map: GenerateCell skips rsPos and guaiwu1-3.
    public bool officialRes;
}
