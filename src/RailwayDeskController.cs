/*
 * Runs the railway desk view. It finds the player's railway entity, shows the work arrow once the
 * railway is repaired, and ticks one image per completed request. It subscribes to the train's
 * carriage, return and reward events in Awake and removes them in OnDestroy. On the train's return
 * it reveals gift boxes if all requests are done, or otherwise lists the probable rewards.
 * Collecting rewards clears the list and ticks, then runs staggered coroutines that open each
 * gift, release its effect stack, squash it and hide it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK;
using Mimenia.SDK.Items;

public class RailwayDeskController : MonoBehaviour
{
    [SerializeField]
    GameObject workArrow;
    [SerializeField]
    private Image[] doneCarriages;
    [SerializeField]
    private GUIList rewards;

    public Present[] Presents;

    private EntityTrain entityTrain;
    public int carriageCount = 4;

    void Awake()
    {
        // With no railway or no train, Awake returns before subscribing anything, leaving
        // entityTrain null, which OnCarriageLoaded and OnDestroy check.
        var entityRailway = Player.Current.Entities.GetEntity<EntityRailway>();
        if (entityRailway == null)
        {
            return;
        }
        var repaired = entityRailway.IsRepaired;
        if (workArrow != null)
        {
            workArrow.SetActive(repaired);
        }
        entityTrain = entityRailway.EntityTrain;
        if(entityTrain == null)
        {
            return;
        }
        // Runs the handlers once by hand, so existing carriages are hooked and earned ticks show
        // before any event arrives.
        OnUpdateCarriages(entityTrain.Train);
        OnCarriageLoaded(null);
        HidePresent();

        entityTrain.OnCollectReward += OnCollectReward;
        entityTrain.Train.OnUpdateCarriages += OnUpdateCarriages;
        entityTrain.Train.onReturn += train_onReturn;
    }

    void OnUpdateCarriages(Train train)
    {
        foreach (var carriage in train.Carriages)
        {
            // Removing first keeps one handler per carriage, since this runs each time the train
            // updates its carriages.
            carriage.OnComplete -= OnCarriageLoaded;
            carriage.OnComplete += OnCarriageLoaded;
        }
    }

    public void ShowPresents()
    {
        foreach (var present in Presents)
        {
            present.gameObject.SetActive(true);
            // Removing before adding keeps one handler per gift when the gifts are shown again.
            present.OnTakeReward -= OnTakeReward;
            present.OnTakeReward += OnTakeReward;
        }
    }

    public void OnTakeReward()
    {
        entityTrain.TakeRewards();
        CollectDrop();
    }

    public void HidePresent()
    {
        foreach (var present in Presents)
        {
            present.gameObject.SetActive(false);
        }
    }

    public void CollectDrop()
    {
        StartCoroutine(PlayCollectAnimation());
    }

    private IEnumerator PlayCollectAnimation()
    {
        // One effect stack per gift, matched by index when the gifts open.
        PlayerItems.EffectStack[] customStacks = new PlayerItems.EffectStack[Presents.Length];
        for (int i = customStacks.Length - 1; i >= 0; i--)
        {
            customStacks[i] = new PlayerItems.EffectStack();
        }

        // Timing: 0.4 s to a confetti puff at a random gift, 0.3 s more, then each gift starts 0.2
        // s after the previous; four gifts start at 0.7, 0.9, 1.1 and 1.3 s.
        yield return new WaitForSeconds(0.4f);
        ClickerObjectBase.PlayPuff(Presents.GetRandom().transform.position, "Confetti");

        // Effects
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < Presents.Length; i++)
        {
            StartCoroutine(TakePresent(Presents[i], customStacks[i]));
            yield return new WaitForSeconds(0.2f);
        }

    }

    private IEnumerator TakePresent(Present _present, PlayerItems.EffectStack _stack)
    {
        yield return _present.OpenUp();
        Player.Current.Items.EffectDelayExecute(_stack);
        
        // The keyframes squash and bounce the gift, then shrink it to zero over 0.5 s; the later
        // 0.5 s wait lets it vanish before the puff and deactivation.
        yield return new WaitForSeconds(1f);
        TweenScaleMulti.Begin(_present.gameObject, 0.5f, _present.transform.localScale, new[]
        {
            Vector3.one,
            new Vector3(1.2f, 0.9f, 1.2f),
            new Vector3(1.15f, 0.95f, 1.15f),
            new Vector3(1.1f, 1.1f, 1.1f),
            Vector3.one,
            Vector3.zero
        });

        yield return new WaitForSeconds(0.5f);
        ClickerObjectBase.PlayPuff(_present.transform.position, "Puff");

        _present.gameObject.SetActive(false);
    }

    void train_onReturn()
    {
        if (entityTrain.IsAvailable)
        {
            if (entityTrain.IsAllCompleted())
            {
                ShowPresents();
            }
            else
            {
                var rewardIndex = 0;
                if (entityTrain == null)
                {
                    return;
                }
                rewards.Clear(0);
                // Each probable reward for the open requests fills the next rewards element in
                // order.
                List<Item> hReward = Player.Current.Quests.ProbableReward(entityTrain.Requests);
                foreach (var iItem in hReward)
                {
                    var pr = (ItemPrefab)rewards.getElement(rewardIndex);
                    pr.Init(iItem.id, iItem.Count.ToString());
                    pr.transform.localRotation = Quaternion.identity;
                    rewardIndex++;
                }
            }
        }
    }

    void OnCarriageLoaded(EntityRailway.Request request)
    {
        if (entityTrain == null)
            return;
        // Only indices in both arrays are checked, so extra requests or images are ignored; ticks
        // are only turned on here, and HideTicks turns them off.
        for (int i = 0; i < Math.Min(entityTrain.Requests.Length, doneCarriages.Length); i++)
        {
            if (entityTrain.Requests[i] != null && entityTrain.Requests[i].IsComplete)
                doneCarriages[i].enabled = true;
        }
    }

    void OnCollectReward()
    {
        rewards.Clear(0);
        CollectDrop();
        HideTicks();
    }

    void HideTicks()
    {
        foreach (var image in doneCarriages)
        {
            if (image != null)
            {
                image.enabled = false;
            }
        }
    }

    void OnDestroy()
    {
        if (entityTrain == null)
            return;
        entityTrain.OnCollectReward -= OnCollectReward;
        entityTrain.Train.OnUpdateCarriages -= OnUpdateCarriages;
        entityTrain.Train.onReturn -= train_onReturn;

        // Handlers were added per carriage, so each is removed separately.
        foreach (var carriage in entityTrain.Train.Carriages)
        {
            carriage.OnComplete -= OnCarriageLoaded;
        }
    }
}
