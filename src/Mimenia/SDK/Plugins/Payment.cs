using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.Plugins
{
    public enum StatisticTag
    {
        ShopCollectOrder,
    }

    /// <summary>
    /// Pays with items the current player owns.
    /// </summary>
    public static class Payment
    {
        public delegate void EventHandler();

        public static void Pay(Item _item, StatisticTag _tag, EventHandler _handler, GameObject context = null)
        {
            Pay(new[] { _item }, _tag, _handler, context);
        }

        /// <summary>
        /// Spends the items and calls _handler; when the player has too few of any, spends nothing.
        /// </summary>
        public static void Pay(IList<Item> _items, StatisticTag _tag, EventHandler _handler, GameObject context = null)
        {
            var owned = Player.Current.Items;
            if (_items.Any(i => owned.ItemCount(i.id) < i.Count))
            {
                return;
            }
            foreach (var item in _items)
            {
                owned.Add(item.id, -item.Count);
            }
            if (_handler != null)
            {
                _handler();
            }
        }
    }
}
