using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The view of UIType.GameSucceed: shows the level's points and stars on its children
/// "TextPoints" and "TextStars" when it has them.
/// </summary>
public class UIGameSucceedView : AnimateView
{
    public override float OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
        int points = LevelManager.Instance.Points;
        int stars = LevelManager.Instance.StarCount;
        SetText("TextPoints", points.ToString());
        SetText("TextStars", stars.ToString());
        AgentTools.DebugLogTime("level succeed: points " + points + ", stars " + stars);
        return 0f;
    }

    public override float OnExit(BaseContext context)
    {
        base.OnExit(context);
        gameObject.SetActive(false);
        return 0f;
    }

    void SetText(string child, string value)
    {
        Transform t = transform.Find(child);
        if (t != null)
        {
            t.GetComponent<Text>().text = value;
        }
    }
}
