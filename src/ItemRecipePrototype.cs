/// <summary>
/// An item's cost and the research that must be unlocked first, if any.
/// </summary>
public class ItemRecipePrototype {
    public int cost;
    public ResearchId requiredResearch = ResearchId.None;
}
