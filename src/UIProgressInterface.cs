using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;

/// <summary>
/// Shows the entity whose job is running.
/// </summary>
public class UIProgressInterface : WindowBase
{
    public EntityRepairable Entity { get; private set; }

    public void Open(EntityRepairable _entity)
    {
        Entity = _entity;
    }
}
