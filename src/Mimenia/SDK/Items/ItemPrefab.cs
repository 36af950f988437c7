using UnityEngine.UI;

namespace Mimenia.SDK.Items
{
    /// <summary>
    /// Shows an item's icon and count.
    /// </summary>
    public class ItemPrefab : GUIItem
    {
        public Image Icon;
        public Text Count;

        public void Init(int _id, string _count)
        {
            Icon.sprite = ItemDatabase.instance[_id].icon;
            Count.text = _count;
        }
    }
}
