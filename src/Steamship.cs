/*
 * Moves the steamship along Bezier paths with iTween and tracks whether it is docked. On player
 * load it is placed at the end of its path while a return timer runs, at the locked path's start
 * if not repaired, or at the dock otherwise. SendShip sends it out along path2 when docked.
 * SummonShip brings it back along the normal or speed-up path when away. PathDone marks it
 * available only when it stops on the last node of path.
 */
using UnityEngine;
using Mimenia.SDK;

public class Steamship : Vehicle {

    public const string locale_key = "steamship";

    public static Steamship instance;
    public Animator myAnimator;

    [SerializeField] BezierPath path2, pathSpeedUp, pathLocked;
    [SerializeField] GameObject smokeAnim;
    [Tooltip("Обычная скорость")]
    [SerializeField] float defaultSpeed = 1f;
    [Tooltip("Скорость при возвращении за кристаллы")]
    [SerializeField] float speedUpSpeed = 0.5f;
    

    public override bool unlocked
    {
        get
        {
            return Player.Current.Quests.ShipIsRepaired;
        }
    }

    long cooldown
    {
        get
        {
            return Player.Current.Quests.currentShipTimer;
        }
    }
        

    void OnLoad(Player player, bool first)
    {
        ToggleWiggle(false);
        if (unlocked && cooldown > 0)
        {
            // A running timer means the ship is away; it waits at the end of path with the quest's
            // return callback attached.
            transform.position = path[path.count - 1];
            onReturnOnce = Player.Current.Quests.ShipReturn;
            if (onReturnOnce != null)
                onReturn += onReturnOnce;
        }
        else if (!unlocked)
        {
            transform.position = pathLocked[0];
            Set(pathLocked.nodes);
        }
        else
        {
            transform.position = path[0];
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
        instance = this;
        Wharf.OnWharfLoad += PathDone;
    }
    protected override void Start()
    {
        Player.OnLoaded += OnLoad;
    }

    void OnDestroy()
    {
        Player.OnLoaded -= OnLoad;
        Wharf.OnWharfLoad -= PathDone;
    }

    public void SendShip(EventHandler onReturn = null)
    {
        if (!available || !unlocked)
            return;

        onReturnOnce = onReturn;
        if (onReturnOnce != null)
            this.onReturn += onReturnOnce;

        speed = defaultSpeed;
        Set(path2.nodes);
    }

    public void SummonShip(EventHandler onReturn = null, bool speedUp = false)
    {
        // SendShip works only when docked and repaired; SummonShip only when away and repaired.
        if (available || !unlocked)
            return;

        onReturnOnce = onReturn;
        if (onReturnOnce != null)
            this.onReturn += onReturnOnce;

        iTween.Stop(gameObject);
        smokeAnim.SetActive(false);
        // A summon jumps to the chosen path's start, so the ship arrives along the whole path from
        // wherever it was.
        transform.position = speedUp ? pathSpeedUp[0] : path[0];
        speed = speedUp ? speedUpSpeed : defaultSpeed;
        Set(speedUp ? pathSpeedUp.nodes : path.nodes);
    }

    protected override void Set(Transform[] currentPath)
    {
        iTween.Stop(gameObject);
        PathBegin();
        float dist = 0;
        // Adds up every leg of the path; time is distance / speed.
        for (int i = 1; i < currentPath.Length; ++i)
        {
            dist += Vector3.Distance(currentPath[i].position, currentPath[i - 1].position);
        }
        // Legs of 3 and 5 units at speed 0.5 take 16 seconds, so a smaller speed value gives a
        // longer trip.
        iTween.MoveTo(gameObject, iTween.Hash("path", currentPath, "time", dist / speed, "looktime", 0.5f, "easetype", "easeInOutSine", "oncomplete", "PathDone"));
    }

    protected override void PathDone()
    {
        myAnimator.CrossFade("Off", 0);
        // Docked only when stopping exactly on path's last node; ending on path2 or the locked
        // path leaves it unavailable.
        available = path.nodes[path.nodes.Length - 1].transform.position == transform.position;
        if (available)
        {
            OnReturn();
            collider.enabled = true;
        }
    }
    protected override void PathBegin()
    {
        myAnimator.CrossFade("On", 0);
        base.PathBegin();
    }
}
