using System;
using System.Collections.Generic;

namespace Mimenia.SDK.Items
{
    /// <summary>
    /// How many of each item a player has.
    /// </summary>
    public class PlayerItems
    {
        public delegate void ItemsUpdatedHandler(Player player, int id, int count);
        public static event ItemsUpdatedHandler ItemsUpdatedEventGlobal;

        /// <summary>
        /// Item effects held back until EffectDelayExecute.
        /// </summary>
        public class EffectStack : Stack<Action>
        {
        }

        readonly Player player;
        readonly Dictionary<int, int> counts = new Dictionary<int, int>();

        public PlayerItems(Player _player)
        {
            player = _player;
        }

        public int ItemCount(int _id)
        {
            int count;
            return counts.TryGetValue(_id, out count) ? count : 0;
        }

        /// <summary>
        /// Adds _count of the item, or spends it when negative, and tells the listeners.
        /// </summary>
        public void Add(int _id, int _count)
        {
            counts[_id] = ItemCount(_id) + _count;
            if (ItemsUpdatedEventGlobal != null)
            {
                ItemsUpdatedEventGlobal(player, _id, counts[_id]);
            }
        }

        public void EffectDelayExecute(EffectStack _stack)
        {
            while (_stack.Count > 0)
            {
                _stack.Pop()();
            }
        }
    }

    public class Item
    {
        public int id;
        public int Count;

        public Item(int _id, int _count)
        {
            id = _id;
            Count = _count;
        }

        public ItemData Data
        {
            get
            {
                return ItemDatabase.instance[id];
            }
        }
    }
}
