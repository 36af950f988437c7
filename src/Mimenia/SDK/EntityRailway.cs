using System;
using System.Linq;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;

namespace Mimenia.SDK
{
    public class EntityRailway : EntityBase
    {
        public class Request
        {
            public Item Item;
            public bool IsComplete;
        }

        public bool IsRepaired;
        public readonly EntityTrain EntityTrain;

        /// <summary>
        /// The train's wagons ask for _orders, one each.
        /// </summary>
        public EntityRailway(Item[] _orders)
        {
            EntityTrain = new EntityTrain(this, _orders);
        }

        public bool IsAvailible
        {
            get
            {
                return IsRepaired;
            }
        }
    }

    /// <summary>
    /// The train's requests and its reward once all are done.
    /// </summary>
    public class EntityTrain : EntityBase
    {
        public event Action OnCollectReward;
        public readonly EntityRailway EntityRailway;
        public Train Train;
        public EntityRailway.Request[] Requests;
        readonly Item[] orders;

        public EntityTrain(EntityRailway _railway, Item[] _orders)
        {
            EntityRailway = _railway;
            orders = _orders;
            NewRequests();
        }

        public bool IsAvailable
        {
            get
            {
                return Train != null && Train.available;
            }
        }

        public bool IsAllCompleted()
        {
            return Requests.All(r => r.IsComplete);
        }

        void NewRequests()
        {
            Requests = orders.Select(o => new EntityRailway.Request { Item = new Item(o.id, o.Count) }).ToArray();
        }

        /// <summary>
        /// With every request done, gives the player the reward, opens the wagons and sends the
        /// train off to come back with new requests.
        /// </summary>
        public void TakeRewards()
        {
            if (!IsAllCompleted())
            {
                return;
            }
            foreach (var item in Player.Current.Quests.ProbableReward(Requests))
            {
                Player.Current.Items.Add(item.id, item.Count);
            }
            NewRequests();
            if (OnCollectReward != null)
            {
                OnCollectReward();
            }
            foreach (var carriage in Train.Carriages)
            {
                carriage.TakeReward();
            }
            Train.Go();
        }
    }
}
