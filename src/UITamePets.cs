/*
 * Init fills the picture, the title and one cost row per item through the GUIList, and stores both
 * callbacks. Tame clears onCancel before closing, so a tame runs only onTame, while any other
 * close runs onCancel once.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers to tame a pet: its picture, name and cost. The tame button calls Tame.
/// </summary>
public class UITamePets : WindowBase
{
    public Image Picture;
    public Text Title;
    public GUIList Cost;
    Action onTame, onCancel;

    public void Init(Sprite _image, string _name, List<Item> _components, Action _onTame, Action _onCancel)
    {
        Picture.sprite = _image;
        Title.text = _name;
        // Hides rows left over from a longer earlier list before rows 0 to n-1 are reused.
        Cost.Clear(0);
        for (int i = 0; i < _components.Count; i++)
        {
            ((ItemPrefab)Cost.getElement(i)).Init(_components[i].id, _components[i].Count.ToString());
        }
        onTame = _onTame;
        onCancel = _onCancel;
    }

    public void Tame()
    {
        onCancel = null;
        OnClose();
        onTame.Execute();
    }

    public override void OnClose()
    {
        base.OnClose();
        onCancel.Execute();
        onCancel = null;
    }
}
