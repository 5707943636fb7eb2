using UnityEngine;

/// <summary>
/// The ground texture buttons' sprites: upSps chosen, dnSps not chosen (index = texture).
/// </summary>
public class TexPad : MonoBehaviour
{
    public Sprite[] upSps, dnSps;
}
