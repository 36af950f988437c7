/*
 * Drives one railway carriage's view. It holds the request assigned to it, shows a bubble with the
 * requested item and the player's count, and switches animator states as requests are assigned,
 * paid and rewarded. Init decides the animation and, for the active player's own open request,
 * stores TargetRequest and subscribes ItemUpdate to global item changes. A tap either pays for the
 * request through Payment.Pay, whose callback marks it complete, raises OnComplete and re-runs
 * Init, or, with no item requested, asks the train's owner to hand out rewards. Clear is the
 * shared step that drops the item subscription and hides the bubble.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;

public class Carriage : MonoBehaviour, IClickable
{
    public int Index { get; set; }
    public Collider MyCollider { get; set; }
    public Animator MyAnimator;
    [NonSerialized]
    public EntityRailway.Request TargetRequest;
    [SerializeField]
    private GameObject imageGold;

    /// <summary>
    /// Raised from the payment callback with the request just marked complete, before Init runs
    /// again for it.
    /// </summary>
    public Action<EntityRailway.Request> OnComplete;

    [SerializeField]
    private TaskBubble bubble;
    private Train train;
    public Train Train
    {
        get
        {
            return train;
        }
        set
        {
            train = value;
        }
    }

    const string CloseAnimName = "Vagon_closed_all";
    const string OpenAnimName = "Vagon_open_all";
    const string GoAnimName = "Vagon_on";
    const string StopAnimName = "Vagon_open_baze";
    const string ReadyAnimName = "vagon_gotov";
    const string CompleteRequestTag = "spend_resources";

    /// <summary>
    /// False while the carriage is open for a request; a false value makes the next Init play a
    /// puff and Clear before anything else.
    /// </summary>
    private bool _closed = true;


    
    void Awake()
    {
        // The train comes from a parent object, so the carriage must sit under a Train; Init and
        // OnTap read it without null checks.
        train = GetComponentInParent<Train>();
        MyCollider = GetComponent<Collider>();
    }

    protected void OnDestroy()
    {
        // The event is static, so the handler must be removed here or the global event keeps
        // pointing at a destroyed carriage.
        PlayerItems.ItemsUpdatedEventGlobal -= ItemUpdate;
    }

    public void Go(bool isGoing)
    {
        Debug.Log(isGoing);
        // Only a departing train resets the carriage; false leaves state and animation as they
        // are.
        if (!isGoing) return;
        Clear();
        MyAnimator.CrossFade(GoAnimName, 0);
    }

    void RefreshBubbleView()
    {
        Clear();
        bubble.Init(TargetRequest.Item);
    }

    void ItemUpdate(Player p, int pid, int pcount)
    {
        if (TargetRequest == null)
        {
            PlayerItems.ItemsUpdatedEventGlobal -= ItemUpdate;
        }
        else
        {
            RefreshBubbleView();
            // RefreshBubbleView runs Clear, which unsubscribes this handler, so it is added back
            // to keep the bubble tracking item changes; with no request left it stays
            // unsubscribed.
            PlayerItems.ItemsUpdatedEventGlobal += ItemUpdate;
        }
    }

    public void Clear()
    {
        PlayerItems.ItemsUpdatedEventGlobal -= ItemUpdate;
        bubble.Active = false;
    }


    void IClickable.OnTap()
    {
        // Only the active player's own view can act on a carriage.
        if (!Player.Active.IsCurrent()) return;
        if (TargetRequest != null && TargetRequest.Item != null)
        {
            // A request already marked complete is not paid again.
            if (!TargetRequest.IsComplete)
            {
                CompleteRequest();
            }
        }
        else
        {
            if (!Player.Active.IsCurrent()) return;
            train.Owner.TakeRewards();
        }
    }

    public void TakeReward()
    {
        MyAnimator.CrossFade(OpenAnimName, 0);
    }

    void CompleteRequest()
    {
        if (TargetRequest == null)
        {
            return;
        }
        // Captured in a local so the callback works on this request even if TargetRequest changes
        // before the callback runs.
        var _request = TargetRequest;

        Payment.EventHandler onPaid = delegate
        {
            _request.IsComplete = true;
            if (OnComplete != null)
            {
                OnComplete(_request);
            }
            // Init with a completed request skips the stop animation and reaches the close branch;
            // clearing TargetRequest afterwards sends the next tap down the reward path.
            Init(_request);
            TargetRequest = null;
        };
        Payment.Pay(_request.Item, StatisticTag.ShopCollectOrder, onPaid, context:train == null ? null : train.gameObject);
    }

    public static Action<Carriage> OnApplyGift;

    public void Init(EntityRailway.Request _request)
    {
        // When every request on the owner is done, the carriage shows the ready animation and gold
        // image and returns below without storing a request.
        if (train.Owner.IsAllCompleted() && Player.Active.IsCurrent())
        {
            if (this.Train.available)
            {
                MyAnimator.CrossFade(ReadyAnimName, 0);
                imageGold.SetActive(true);
            }
        }
        else
        {
            imageGold.SetActive(false);
            if (this.Train.available && Player.Active.IsCurrent())
            {
                if (_request != null && !_request.IsComplete)
                {
                    MyAnimator.CrossFade(StopAnimName, 0);
                }
            }
        }

        // An open carriage is emptied with a puff first, so the previous request's bubble never
        // stays up.
        if (!_closed)
        {
            ClickerObjectBase.PlayPuff(transform.position, "Puff");
            Clear();
        }

        // Nothing is stored when the railway is unavailable, the request is null, or all requests
        // are done for the current player.
        if (!this.Train.Owner.EntityRailway.IsAvailible || _request == null || (this.Train.Owner.IsAllCompleted() && Player.Active.IsCurrent())) 
        {
            return;
        }

        TargetRequest = _request;

        if (Player.Active.IsCurrent() && !TargetRequest.IsComplete)
        {
            if (!this.Train.available) return;
            if (TargetRequest.Item != null)
            {
                RefreshBubbleView();
                PlayerItems.ItemsUpdatedEventGlobal += ItemUpdate;
                _closed = false;
                MyAnimator.CrossFade(StopAnimName, 0);
            }
        }
        else
        {
            // Other players' views store the request but neither open nor close the carriage.
            if (!Player.Active.IsCurrent()) return;
            MyAnimator.CrossFade(CloseAnimName, 0);
            _closed = true;
        }
    }

    public void Load()
    {
        // A carriage still holding a completed request goes back through Init to restore its look;
        // otherwise it is only shown again.
        if (TargetRequest != null && TargetRequest.IsComplete)
        {
            Init(TargetRequest);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
