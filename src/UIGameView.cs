using UnityEngine;

/// <summary>
/// The in-level HUD. Its minimap button pauses the level under the minimap, whose ClickSpace
/// resumes it.
/// </summary>
public class UIGameView : AnimateView
{
    public void OnMiniMapClick()
    {
        // Only a running level opens the map, so a second tap cannot stack another one.
        if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
        {
            return;
        }
        PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_button");
        PauseForMiniMap(true);
    }

    /// <summary>
    /// True pauses the level and opens the minimap; false resumes (the minimap pops itself).
    /// </summary>
    public void PauseForMiniMap(bool pause)
    {
        LevelManager.Instance.SetLevelState(pause ? ELevelState.E_LEVEL_S_PAUSE : ELevelState.E_LEVEL_S_RUNING);
        if (pause)
        {
            PersistentSingleton<ContextManager>.Instance.Push(new UIMiniMapContext());
        }
    }
}
