/*
 * Serializable record tying a house id and a fence id to that fence's tiles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Fences
{
    [Serializable]
    public class HouseFence
    {
        [HideInInspector]
        public List<FenceTile> FenceTiles = new List<FenceTile>();

        public ushort HouseId;
        public int FenceID;
    }
}
