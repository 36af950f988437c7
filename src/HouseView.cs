/*
 * Shows an entity as a single sprite and exposes that sprite and the entity's data name for pet
 * windows. Init takes the icon from the built entity for an EntityBuilder and from the data
 * otherwise.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;

public class HouseView : MonoBehaviour, IEntityView, IPet
{
    [SerializeField] SpriteRenderer TargetImage;

    public Sprite Image { get { return TargetImage.sprite; } }
    public string Name { get { return GetComponent<EntityView>().Entity.Data.name; } }

    public void SetImage(Sprite _sprite)
    {
        if (TargetImage != null)
        {
            TargetImage.sprite = _sprite;
        }
    }
    public void SetFlip(bool _isFlipped)
    {
        if (TargetImage != null)
        {
            // Flipping mirrors only x; unflipping resets the whole scale to one.
            TargetImage.transform.localScale = _isFlipped ? new Vector3(-1f, 1, 1) : Vector3.one;
        }
    }

    public void Init(EntityBase _base, EntityData _data)
    {
        if (_base is EntityBuilder)
        {
            SetImage((_base as EntityBuilder).Entity.icon);
        }
        else
        {
            SetImage(_data.icon);
        }
    }
}
