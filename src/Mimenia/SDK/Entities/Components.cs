using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// An entity's production: a job runs for its recipe's time, then its drop waits to be claimed.
    /// </summary>
    public class ComponentJobQueueData
    {
        public class JobSettings
        {
            public List<Recipe> RecipeList = new List<Recipe>();

            public Recipe GetRecipe(int _id)
            {
                return RecipeList.Find(r => r.Id == _id);
            }
        }

        public event Action<ComponentJobQueueData, Recipe> OnProduceFinish;
        public JobSettings Settings = new JobSettings();
        public bool IsRunning { get; private set; }
        readonly List<Item> drop = new List<Item>();
        MonoBehaviour host;

        public void StartJob(Recipe _recipe, MonoBehaviour _host)
        {
            IsRunning = true;
            host = _host;
            _host.StartCoroutine(Produce(_recipe));
        }

        IEnumerator Produce(Recipe _recipe)
        {
            yield return new WaitForSeconds(_recipe.Time);
            IsRunning = false;
            drop.AddRange(_recipe.Drop);
            if (OnProduceFinish != null)
            {
                OnProduceFinish(this, _recipe);
            }
        }

        public bool GotDrop()
        {
            return drop.Count > 0;
        }

        /// <summary>
        /// Gives the whole drop to the current player; _withEffect puffs it out of the job's view.
        /// </summary>
        public void ClaimDropAll(bool _withEffect)
        {
            if (_withEffect && host != null)
            {
                ClickerObjectBase.PlayPuff(host.transform.position, "Puff");
            }
            foreach (var item in drop)
            {
                Player.Current.Items.Add(item.id, item.Count);
            }
            drop.Clear();
        }
    }

    /// <summary>
    /// How the entity's map object takes taps: Select raises OnSelectFirst while it is clickable.
    /// </summary>
    public class ComponentMapObjectData
    {
        public event Func<bool, bool> OnSelectFirst;
        public bool IsDraggable = true;
        readonly Dictionary<object, KeyValuePair<int, bool>> clickable = new Dictionary<object, KeyValuePair<int, bool>>();

        /// <summary>
        /// Records _owner's say; the say with the highest _priority decides.
        /// </summary>
        public void IsClickableSet(object _owner, bool _value, int _priority = 0)
        {
            clickable[_owner] = new KeyValuePair<int, bool>(_priority, _value);
        }

        public bool IsClickable
        {
            get
            {
                return clickable.Count == 0 || clickable.Values.OrderByDescending(v => v.Key).First().Value;
            }
        }

        /// <summary>
        /// A tap on the object; returns whether the map's own selection goes on.
        /// </summary>
        public bool Select()
        {
            return IsClickable && (OnSelectFirst == null || OnSelectFirst(true));
        }
    }
}
