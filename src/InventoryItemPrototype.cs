/// <summary>
/// One catalogue entry for an item; a stackMod of 5 shows as "x5" on tooltips.
/// </summary>
public class InventoryItemPrototype {
    public InventoryItemPrototypeId id;
    public InventoryItemCategory category;
    public string name;
    public int stackMod = 1;
    public ItemRecipePrototype recipe;
    public string description = "";
}
