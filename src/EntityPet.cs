/*
 * Sets up a pet entity that the player tames through a job queue; when the job finishes producing,
 * it shows the tent ribbon and marks the pet repaired. Clicks go through the map object's
 * OnSelectFirst handler. Depending on state, that handler claims a finished job's drop, opens a
 * progress window, activates a locked area, shows the needed level, or opens the taming window
 * whose confirm calls TryRepair.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;

[RequireComponent(typeof(ComponentJobQueueData))]
public class EntityPet : EntityRepairable
{
    public override event Action OnFinalClick;

    protected override void Init()
    {
        Job = GetData<ComponentJobQueueData>();
        if (Job != null)
        {
            Job.OnProduceFinish += (_data, _job) =>
            {
                if (ViewObject != null)
                {
                    var generator = ViewObject.GetComponent<TentGenerator>();
                    if (generator != null)
                    {
                        generator.RibbonVisible = true;
                    }
                }
                IsRepaired = true;
            };
            // The recipe for the current expId is preferred; with none, the first recipe in the
            // list is used.
            RepairInfo = Job.Settings.GetRecipe(ItemDatabase.instance.expId) ?? Job.Settings.RecipeList.First();
        }

        Map = GetData<ComponentMapObjectData>();
        if (Map != null)
        {
            Map.IsDraggable = false;
            Map.IsClickableSet(this, true);
            Map.OnSelectFirst += delegate(bool _b)
            {
                // A deselect, or a pet with no recipe, returns true without doing anything.
                if (!_b || RepairInfo == null)
                {
                    return true;
                }

                if (IsRepairing)
                {
                    // While taming, a ready drop is claimed, the pet is made unclickable through
                    // IsClickableSet with 200, and OnFinalClick fires; without a drop the progress
                    // window opens instead.
                    if (Job.GotDrop())
                    {
                        Map.IsClickableSet(this, false, 200);
                        Job.ClaimDropAll(true);
                        isRepaired = true;
                        OnFinalClick.Execute();
                    }
                    else
                    {
                        Mimenia.SDK.GUI.WindowBase.Open<UIProgressInterface>().Open(this);
                    }
                    return false;
                }
                if (isRepaired)
                {
                    return false;
                }

                Area = AreaManager.FindArea(ViewObjectPosition);
                if (Area == null)
                {
                    return false;
                }
                // The higher of the area's and the recipe's level is required, e.g. area 5 and
                // recipe 8 gives 8.
                int needLevel = Mathf.Max(Area.Level, RepairInfo.Level);

                if (!Area.Unlocked)
                {
                    if (Area.IsClickable)
                    {
                        AreaManager.instance.Activate(Area.Index);
                        Mimenia.SDK.GUI.GUIManager.Instance.OnAreaSelect(Area);
                        if (Player.level < needLevel)
                        {
                            SoaringText.instance.Init(needLevel);
                        }
                    }
                }
                else
                {
                    var _pet = ViewObject.GetComponent<IPet>();
                    if (Player.level < needLevel)
                    {
                        SoaringText.instance.Init(needLevel);
                    }
                    else
                    {
                        Mimenia.SDK.GUI.WindowBase.Open<UITamePets>().Init(_pet.Image, _pet.Name, RepairInfo.Components, () =>
                        {
                            TryRepair(true);
                        }, null);
                    }
                }

                return true;
            };
        }
    }
}
