using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A mask drawn over a hidden area. The masks of one group (the same '#'-separated list) clear
/// together when the player enters one of them; the eye prop makes them half transparent.
/// </summary>
public class MaskLogic : MonoBehaviour
{
    string[] group = new string[0];
    SpriteRenderer render;

    void Awake()
    {
        render = GetComponent<SpriteRenderer>();
        // The player walks through the mask.
        var box = GetComponent<Collider2D>();
        if (box) box.isTrigger = true;
    }

    public void SetListStr(string p)
    {
        group = p.Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
    }

    public bool InGroup(List<string> list)
    {
        return list.SequenceEqual(group);
    }

    // Half transparent: what the mask hides shows through.
    public void ShowMask()
    {
        if (render && render.color.a > 0.5f) render.color = new Color(1, 1, 1, 0.5f);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag(PublicDefinition.COLL_TAG_PLAYER)) return;
        foreach (var m in FindObjectsOfType<MaskLogic>())
            if (m.group.SequenceEqual(group) && m.render) m.render.DOFade(0, 0.3f);
    }
}
