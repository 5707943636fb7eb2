/*
 * Resizes a horizontal line and shifts its right-hand parts to match, keeping the length at 2 or
 * more.
 */
using UnityEngine;

public class HuaLunAdjuster : MonoBehaviour
{
    public Transform rightCore;
    public Transform rightLine;
    public Transform HoriLine;

    public int length = 3;

    public void AdjustLength(bool addL)
    {
        int change = addL ? 1 : -1;
        SetLength(change);
    }

    public void SetLength(int change)
    {
        if (length + change < 2)
            return;

        // E.g. with length 3 and change 1, the line's x scale becomes 4 and the right parts move
        // one unit right.
        HoriLine.localScale = new Vector3((length + change), 1, 1);

        length = length + change;

        rightCore.position = rightCore.position + Vector3.right * change;
        rightLine.position = rightLine.position + Vector3.right * change;
    }
}
