/*
 * Shows one requested item as an icon with a have/need count, green and animated when the player
 * holds enough and red and stopped otherwise. It listens to global item updates while enabled and
 * after Init, and redraws only for its own item.
 */
using UnityEngine;
using System.Collections;
using Mimenia.SDK;
using Mimenia.SDK.Items;

public class TaskBubble : GUIItem {
    /// <summary>
    /// Channels are in 0–1; the blue, 58 / 255f, divides as a float although 58 is an int.
    /// </summary>
    public static readonly Color GoodColor = new Color(112f / 255f, 222f / 255f, 58 / 255f);
    public static readonly Color BadColor = new Color(255 / 255f, 42 / 255f, 0);

    public bool Active { set { gameObject.SetActive(value); } }
    public UnityEngine.UI.Text CountText;
    public UnityEngine.UI.Image ItemImage;
    [SerializeField]
    private Animation myAnimation;



    bool _enough;
    Item _myItem;

    public void Init(Item item)
    {
        _myItem = item;
        // Removing before adding keeps a single subscription when Init repeats or OnEnable already
        // subscribed.
        PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
        PlayerItems.ItemsUpdatedEventGlobal += PlayerItemsOnItemsUpdatedEventGlobal;
        Init();
        Active = true;
    }

    void Init()
    {
        ItemImage.sprite = _myItem.Data.icon;
        
        var needed = _myItem.Count;
        var has = Player.Current.Items.ItemCount(_myItem.id);

        // Needing 5 with 3 held gives a red 3/5 and the stop animation; holding 5 or more counts
        // as enough.
        _enough = needed <= has;

        CountText.color = _enough ? GoodColor : BadColor;
        CountText.text = has + "/" + needed;

        myAnimation.Play(_enough ? "ClickIcoAnim" : "ClickIcoStop");
    }

    /// <summary>
    /// Plays the animated state for one second on enable, then settles on the state matching
    /// _enough.
    /// </summary>
    IEnumerator PlayAppearence()
    {
        myAnimation.Play("ClickIcoAnim");
        yield return new WaitForSeconds(1);
        myAnimation.Play(_enough ? "ClickIcoAnim" : "ClickIcoStop");
    }

    void PlayerItemsOnItemsUpdatedEventGlobal(Player player, int pId, int pCount)
    {
        // Unity's overloaded equality reports a destroyed component as null, so a handler left on
        // the static event removes itself instead of touching the destroyed object.
        if (this == null)
        {
            Debug.LogError("Event called from destroyed object...");
            PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
            return;
        }

        if (_myItem != null && gameObject.activeSelf && _myItem.id == pId)
        {
            Init();
        }
    }

    void OnEnable()
    {
        StartCoroutine(PlayAppearence());
        PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
        PlayerItems.ItemsUpdatedEventGlobal += PlayerItemsOnItemsUpdatedEventGlobal;
    }

    void OnDisable()
    {
        PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
    }
}
