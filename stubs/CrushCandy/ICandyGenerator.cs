// Stand-in for the crush-candy kit's base types: ICandyGenerator, the board's candy source (base of AiurelCandyGenerator).

/// <summary>
/// Gives the board the prefab of the next candy. A plain serializable class despite the "I":
/// the board creates it and calls its public Awake() (declared by the subclass) before the first getElement().
/// </summary>
public abstract class ICandyGenerator
{
    public abstract CrushCandyElement getElement();
}
