using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;

namespace Mimenia.SDK
{
    /// <summary>
    /// A player's farm: items, quests and entities. Current is the one who plays, Active the one
    /// whose farm is on show.
    /// </summary>
    public class Player
    {
        public delegate void LoadedHandler(Player player, bool first);
        public static event LoadedHandler OnLoaded;
        public static Player Current;
        public static Player Active;
        public static int level;

        public readonly PlayerItems Items;
        public readonly Quests Quests = new Quests();
        public readonly PlayerEntities Entities = new PlayerEntities();

        public Player()
        {
            Items = new PlayerItems(this);
        }

        public bool IsCurrent()
        {
            return this == Current;
        }

        /// <summary>
        /// Makes _player the current and active one and raises OnLoaded.
        /// </summary>
        public static void Load(Player _player, bool _first)
        {
            Current = Active = _player;
            if (OnLoaded != null)
            {
                OnLoaded(_player, _first);
            }
        }
    }

    public class PlayerEntities : List<EntityBase>
    {
        public T GetEntity<T>() where T : EntityBase
        {
            return this.OfType<T>().FirstOrDefault();
        }
    }

    public class Quests
    {
        public bool ShipIsRepaired;
        public long currentShipTimer;
        public Vehicle.EventHandler ShipReturn;

        /// <summary>
        /// The reward for a train's requests: one experience point for each requested item.
        /// </summary>
        public List<Item> ProbableReward(EntityRailway.Request[] _requests)
        {
            return new List<Item> { new Item(ItemDatabase.instance.expId, _requests.Sum(r => r.Item.Count)) };
        }
    }

    /// <summary>
    /// Every item's data by its id.
    /// </summary>
    public class ItemDatabase : Dictionary<int, ItemData>
    {
        public static ItemDatabase instance = new ItemDatabase();
        public int expId;
    }

    public class ItemData
    {
        public UnityEngine.Sprite icon;
    }

    public interface IClickable
    {
        void OnTap();
    }
}
