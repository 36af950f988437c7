using UnityEngine;

/// <summary>
/// A unit that lives in the yard.
/// </summary>
public class YardUnit : MonoBehaviour
{
}
