// Stand-in for the Spine runtime's SkeletonAnimation (Spine.Unity): the animation is not played;
// only its time scale is kept.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1;
    }
}
