using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Helpers shared by the agents and views: timed logs, ray casts, distance checks and small animations.
/// </summary>
public static class AgentTools
{
    // Length of the view slide and scale animations.
    private const float AnimateTime = 0.3f;

    /// <summary>
    /// Logs with the game time in front, e.g. "[12.35] msg".
    /// </summary>
    public static void DebugLogTime(object msg)
    {
        Debug.Log(TimeStamp(msg));
    }

    public static void DebugLogWarnTime(object msg)
    {
        Debug.LogWarning(TimeStamp(msg));
    }

    public static void DebugLogErrorTime(object msg)
    {
        Debug.LogError(TimeStamp(msg));
    }

    private static string TimeStamp(object msg)
    {
        return string.Format(CultureInfo.InvariantCulture, "[{0:F2}] {1}", Time.time, msg);
    }

    /// <summary>
    /// Sets the bool only when the animator has a bool parameter of that name.
    /// </summary>
    public static void UpdateAnimatorBool(Animator animator, string name, bool value)
    {
        if (animator != null && animator.HasParameterOfType(name, AnimatorControllerParameterType.Bool))
        {
            animator.SetBool(name, value);
        }
    }

    /// <summary>
    /// Moves the object from one point to another over time seconds, after delay seconds; z is kept.
    /// </summary>
    public static IEnumerator MoveFromTo(GameObject obj, Vector2 from, Vector2 to, float time, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        float elapsed = 0f;
        while (elapsed < time)
        {
            // The object may be destroyed on the way.
            if (obj == null)
            {
                yield break;
            }
            Vector2 pos = Vector2.Lerp(from, to, elapsed / time);
            obj.transform.position = new Vector3(pos.x, pos.y, obj.transform.position.z);
            elapsed += Time.deltaTime;
            yield return null;
        }
        if (obj != null)
        {
            obj.transform.position = new Vector3(to.x, to.y, obj.transform.position.z);
        }
    }

    /// <summary>
    /// Physics2D.Raycast that also draws the ray when debug is set.
    /// </summary>
    public static RaycastHit2D AgentRayCast(Vector2 origin, Vector2 dir, float dist, LayerMask mask, bool debug, Color color)
    {
        if (debug)
        {
            Debug.DrawRay(origin, dir * dist, color);
        }
        return Physics2D.Raycast(origin, dir, dist, mask);
    }

    /// <summary>
    /// True when b is inside the square of half size dist around a (z ignored).
    /// </summary>
    public static bool CheckBoxInDistance(Vector3 a, Vector3 b, float dist)
    {
        return Mathf.Abs(a.x - b.x) <= dist && Mathf.Abs(a.y - b.y) <= dist;
    }

    /// <summary>
    /// Blends the image's color to the target over duration seconds.
    /// </summary>
    public static IEnumerator FadeImage(Image image, float duration, Color to)
    {
        Color from = image.color;
        float elapsed = 0f;
        while (elapsed < duration)
        {
            image.color = Color.Lerp(from, to, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }
        image.color = to;
    }

    /// <summary>
    /// Slides the item to local x after delay while its images fade in.
    /// </summary>
    public static void AnimateFadeAndMoveIn(RectTransform item, float x, float delay)
    {
        Vector3 pos = item.localPosition;
        item.DOLocalMove(new Vector3(x, pos.y, pos.z), AnimateTime).SetDelay(delay).SetEase(Ease.OutSine);
        foreach (Image image in item.GetComponentsInChildren<Image>())
        {
            Color color = image.color;
            float alpha = color.a;
            color.a = 0f;
            image.color = color;
            image.DOFade(alpha, AnimateTime).SetDelay(delay);
        }
    }

    /// <summary>
    /// Slides the item to local x after delay while its images fade out.
    /// </summary>
    public static void AnimateFadeAndMoveOut(Transform item, float x, float delay)
    {
        Vector3 pos = item.localPosition;
        item.DOLocalMove(new Vector3(x, pos.y, pos.z), AnimateTime).SetDelay(delay).SetEase(Ease.InSine);
        foreach (Image image in item.GetComponentsInChildren<Image>())
        {
            image.DOFade(0f, AnimateTime).SetDelay(delay);
        }
    }

    /// <summary>
    /// Pops the object in: its scale goes from `from` to `to` in 0.3 s.
    /// </summary>
    public static void AnimateScaleIn(Transform target, float from, float to)
    {
        if (target == null)
        {
            return;
        }
        target.localScale = Vector3.one * from;
        target.DOScale(to, AnimateTime).SetEase(Ease.OutBack);
    }
}
