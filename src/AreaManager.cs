/*
 * Keeps a static instance and, on Awake, numbers every Area below it, inactive ones included, by
 * their position. FindArea returns the first area containing a position, or null if none does.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the areas below it, numbered in order.
/// </summary>
public class AreaManager : MonoBehaviour
{
    public static AreaManager instance;
    public Area ActiveArea { get; private set; }
    Area[] areas;

    void Awake()
    {
        instance = this;
        areas = GetComponentsInChildren<Area>(true);
        for (int i = 0; i < areas.Length; i++)
        {
            areas[i].Index = i;
        }
    }

    public static Area FindArea(Vector3 _position)
    {
        return instance.areas.FirstOrDefault(a => a.Contains(_position));
    }

    public void Activate(int _index)
    {
        // An index outside the collected areas throws.
        ActiveArea = areas[_index];
    }
}
