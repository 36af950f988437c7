/*
 * Links itself to the current player's railway entity in Awake, sends its carriages and itself
 * along the path in Start, and on each return from the path gives carriage i the entity's request
 * i.
 */
using System;
using Mimenia.SDK;

/// <summary>
/// The current player's train: it comes in along its path, and on return each wagon gets its
/// request.
/// </summary>
public class Train : Vehicle
{
    public EntityTrain Owner;
    public Carriage[] Carriages { get; private set; }
    public event Action<Train> OnUpdateCarriages;

    protected override void Awake()
    {
        base.Awake();
        Owner = Player.Current.Entities.GetEntity<EntityRailway>().EntityTrain;
        Owner.Train = this;
        Carriages = GetComponentsInChildren<Carriage>(true);
        if (OnUpdateCarriages != null)
        {
            OnUpdateCarriages(this);
        }
        onReturn += GiveRequests;
    }

    protected override void Start()
    {
        Go();
    }

    public void Go()
    {
        foreach (var carriage in Carriages)
        {
            carriage.Go(true);
        }
        Set(path.nodes);
    }

    void GiveRequests()
    {
        for (int i = 0; i < Carriages.Length; i++)
        {
            // Carriages past the last request get null: with 3 carriages and 2 requests, the third
            // gets Init(null).
            Carriages[i].Init(i < Owner.Requests.Length ? Owner.Requests[i] : null);
        }
    }
}
