/*
 * Keeps one material per MaterialType, created with the "Sprites/Default" shader on the first Get.
 * Every later call returns that same shared instance.
 */
using System.Collections.Generic;
using UnityEngine;

public enum MaterialType
{
    Sprite,
}

/// <summary>
/// One shared material for each type.
/// </summary>
public static class Materials
{
    static readonly Dictionary<MaterialType, Material> cache = new Dictionary<MaterialType, Material>();

    public static Material Get(MaterialType _type)
    {
        Material material;
        if (!cache.TryGetValue(_type, out material))
        {
            cache[_type] = material = new Material(Shader.Find("Sprites/Default"));
        }
        return material;
    }
}
