/*
 * A window that displays an inert copy of a unit prefab under mobParent and loops its appearance
 * animation while shown. Copies are kept in allMobs and reused by name. Showing one hides every
 * copy and stops the running loop first, and closing the window does the same.
 */
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.GUI;

public class WindowWithMob : WindowBase
{
    [SerializeField]
    protected GameObject mobPrefab;
    [SerializeField]
    private GameObject mobParent;

    /// <summary>
    /// One handle shared by all copies, so at most one animation loop is tracked at a time.
    /// </summary>
    private Coroutine mobAnimatorRoutine;
    private List<GameObject> allMobs = new List<GameObject>();

    private void StartClickerAnim(GameObject clicker)
    {
        // The handle is passed by reference, so the call can replace the stored coroutine.
        UnitAppearance.StartAnimationLoop(clicker.GetComponent<UnitAppearance>(), this, ref mobAnimatorRoutine);
    }

    private void HideMobsPrefabs()
    {
        foreach (var item in allMobs)
        {
            item.SetActive(false);
        }

        this.StopCoroutine(ref mobAnimatorRoutine);
    }

    private void ShowMobsPrefab(GameObject prefab)
    {
        HideMobsPrefabs();

        foreach (var item in allMobs)
        {
            // Matches because SetMobsPrefab names each copy after its prefab.
            if (mobPrefab.name == item.name)
            {
                item.SetActive(true);
                StartClickerAnim(item);
                return;
            }
        }

        SetMobsPrefab(prefab);
    }

    /// <summary>
    /// Disables the copy's gameplay, billboard, collider and click components so it only serves as
    /// a display. It then moves the copy and all its children to layer 5, Unity's built-in UI
    /// layer.
    /// </summary>
    private void SetMobsPrefab(GameObject prefab)
    {
        GameObject go = Instantiate(prefab);
        var appear = go.GetComponent<UnitAppearance>();
        if (appear != null)
            appear.enabled = false;
        var billboard = go.GetComponent<Billboard>();
        if (billboard != null)
            billboard.enabled = false;
        var unit = go.GetComponent<YardUnit>();
        if (unit != null) unit.enabled = false;
        var col = go.GetComponent<BoxCollider>();
        if (col != null)
            col.enabled = false;
        var clickObj = go.GetComponent<ClickerObject>();
        if (clickObj != null)
            clickObj.enabled = false;
        go.layer = 5;
        go.name = prefab.name;
        go.transform.SetParent(mobParent.transform);
        Transform[] gos = go.GetComponentsInChildren<Transform>(true);
        go.layer = 5;
        foreach (var item in gos)
        {
            item.gameObject.layer = 5;
        }
        go.SetActive(false);
        go.transform.SetParent(mobParent.transform);
        // Centres the copy on mobParent at unit local scale and identity world rotation.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.rotation = Quaternion.identity;
        go.SetActive(true);
        allMobs.Add(go);

        StartClickerAnim(go);
    }

    public void ShowMob()
    {
        mobParent.SetActive(true);
        ShowMobsPrefab(mobPrefab);
    }

    /// <summary>
    /// Hides the copies and stops the animation loop before the base close logic runs.
    /// </summary>
    public override void OnClose()
    {
        HideMobsPrefabs();
        base.OnClose();
    }
}
