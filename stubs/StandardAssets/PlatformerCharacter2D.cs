// Stand-in for Unity Standard Assets' PlatformerCharacter2D: the 2D character that Platformer2DUserControl requires.
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class PlatformerCharacter2D : MonoBehaviour
    {
    }
}
