using System;
using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// An entity repaired by paying its recipe: the job runs under a tent on its view, and the final
    /// click on the tent builds the repaired structure.
    /// </summary>
    public class EntityRepairable : EntityBase, TentGenerator.ITent
    {
        public event Action<bool> OnConfirm;
        public virtual event Action OnFinalClick;
        public ComponentJobQueueData Job;
        public ComponentMapObjectData Map;
        public Recipe RepairInfo;
        public Area Area;
        public GameObject BuiltView;
        protected bool isRepaired;

        public bool IsRepaired
        {
            get
            {
                return isRepaired;
            }
            set
            {
                isRepaired = value;
            }
        }

        /// <summary>
        /// True from the start of the job until its drop is claimed.
        /// </summary>
        public bool IsRepairing
        {
            get
            {
                return Job != null && (Job.IsRunning || Job.GotDrop());
            }
        }

        /// <summary>
        /// When the recipe is paid, starts the job, puts up the tent at the data's "size" and raises
        /// OnConfirm.
        /// </summary>
        public void TryRepair(bool _confirm)
        {
            Payment.Pay(RepairInfo.Components, StatisticTag.ShopCollectOrder, () =>
            {
                Job.StartJob(RepairInfo, ViewObject.GetComponent<EntityView>());
                var tent = ViewObject.GetComponent<TentGenerator>();
                if (tent != null)
                {
                    tent.Size = Data.GetValue<Vector3>("size");
                }
                if (OnConfirm != null)
                {
                    OnConfirm(_confirm);
                }
            }, ViewObject);
        }

        public void Build()
        {
            ShowView(BuiltView);
        }
    }

    /// <summary>
    /// A job's cost, the level it needs, its time in seconds and what it drops.
    /// </summary>
    public class Recipe
    {
        public int Id;
        public int Level;
        public float Time;
        public List<Item> Components = new List<Item>();
        public List<Item> Drop = new List<Item>();
    }
}
