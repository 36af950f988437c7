/// <summary>
/// An object on the map that reacts to clicks.
/// </summary>
public class ClickerObject : ClickerObjectBase
{
}
