using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A gift box: a tap asks for the reward, OpenUp plays its opening.
/// </summary>
public class Present : MonoBehaviour, IPointerClickHandler
{
    public event Action OnTakeReward;
    public float OpenTime = 0.5f;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnTakeReward != null)
        {
            OnTakeReward();
        }
    }

    public IEnumerator OpenUp()
    {
        var animation = GetComponent<Animation>();
        if (animation != null)
        {
            animation.Play("Open");
        }
        yield return new WaitForSeconds(OpenTime);
    }
}
