using System;

namespace Mimenia.SDK.Fences
{
    /// <summary>
    /// One tile of a house fence.
    /// </summary>
    [Serializable]
    public class FenceTile
    {
    }
}
