using System;
using UnityEngine;

/// <summary>
/// The ship's wharf; OnWharfLoad is raised once it has loaded.
/// </summary>
public class Wharf : MonoBehaviour
{
    public static event Action OnWharfLoad;

    void Start()
    {
        if (OnWharfLoad != null)
        {
            OnWharfLoad();
        }
    }
}
