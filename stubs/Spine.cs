// Small replacement for the Spine runtime's skeleton component: Reset builds the skeleton from the
// data asset; nothing is drawn.
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject { }

public class Skeleton
{
    public readonly SkeletonDataAsset Data;
    public Skeleton(SkeletonDataAsset _data) { Data = _data; }
}

public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public Skeleton skeleton;

    public void Reset()
    {
        skeleton = skeletonDataAsset == null ? null : new Skeleton(skeletonDataAsset);
    }
}
