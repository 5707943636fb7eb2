using UnityEngine;

/// <summary>
/// Camera image effect that blends the frame toward grey by intensity (GravityStone turns it on
/// while gravity is flipped). The drawing itself, a grey-scale blend in OnRenderImage, is the
/// renderer's and is not rebuilt; the script keeps intensity within 0..1.
/// </summary>
public class BWEffect : MonoBehaviour
{
    [Range(0f, 1f)]
    public float intensity;

    void Update()
    {
        intensity = Mathf.Clamp01(intensity);
    }
}
