// Stand-in for Unity Standard Assets' AbstractTargetFollower: the base of the camera rigs.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public abstract class AbstractTargetFollower : MonoBehaviour
    {
    }
}
