using Mimenia.SDK.Entities;
using UnityEngine;

/// <summary>
/// Marks the view object of Entity.
/// </summary>
public class EntityView : MonoBehaviour
{
    public EntityBase Entity;
}
