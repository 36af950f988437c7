/*
 * Points a SkeletonAnimation at the asset under the entity data's "skel" key and resets it to use
 * that asset.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;

public class SkeletonHandle : MonoBehaviour, IEntityView
{
    public SkeletonAnimation Skeleton;

    void Reset()
    {
        Skeleton = GetComponent<SkeletonAnimation>();
    }

    public void Init(EntityBase _base, EntityData _data)
    {
        Skeleton.skeletonDataAsset = _data.GetValue<SkeletonDataAsset>("skel");
        Skeleton.Reset();
    }
}
