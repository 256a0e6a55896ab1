/*
 * Checks the item catalogue's lookup and the tooltip lines addItemTooltip builds under the recipe,
 * mod and description options. The tooltip test reads research state through a SystemHolder made
 * current by Awake.
 */
using System.Linq;
using UnityEngine.UIElements;
using Xunit;

/// <summary>
/// Shares a collection with SystemHolderTests so xUnit runs them one at a time, since both set the
/// static SystemHolder and catalogue instances.
/// </summary>
[Collection("SystemHolder")]
public class InventoryItemPrototypesTests {
    [Fact]
    public void lookupGivesEachItemAsDefined() {
        var prototypes = new InventoryItemPrototypes();
        var obtainium = prototypes[InventoryItemPrototypeId.Obtainium];
        Assert.Equal("Obtainium", obtainium.name);
        Assert.Equal(InventoryItemCategory.SpecialBuilding, obtainium.category);
        Assert.Equal(5, obtainium.stackMod);
        Assert.Equal(ResearchId.Pipes, obtainium.recipe.requiredResearch);
        var vendingMachine = prototypes[InventoryItemPrototypeId.VendingMachine];
        Assert.Equal("Vending machine", vendingMachine.name);
        Assert.Equal(1, vendingMachine.stackMod);
        Assert.Equal(500, vendingMachine.recipe.cost);
        Assert.Equal(ResearchId.None, vendingMachine.recipe.requiredResearch);
        Assert.Null(prototypes[InventoryItemPrototypeId.GreenSlate].recipe);
        // None has no entry, so lookup yields null rather than throwing.
        Assert.Null(prototypes[InventoryItemPrototypeId.None]);
    }

    static string[] texts(TooltipElement tooltip) {
        return tooltip.Children().Select(label => ((Label)label).text).ToArray();
    }

    [Fact]
    public void tooltipShowsHeadingResearchCostAndDescription() {
        var holder = new SystemHolder();
        holder.Awake();
        var description = "The most useful material in the universe. Made of everything you can get.";

        var locked = new TooltipElement();
        InventoryItemPrototypes.instance.addItemTooltip(locked, InventoryItemPrototypeId.Obtainium, includeRecipe: true, includeMod: true);
        // With Pipes locked, the heading carries "x5" from stackMod, and a research line appears
        // with the hudtext and incorrect classes, before the cost and description lines.
        Assert.Equal(new[] { "Obtainium x5", "Requires research Pipes", "Costs 1 Obtainium", description }, texts(locked));
        var research = locked.Children().ElementAt(1);
        Assert.True(research.ClassListContains("hudtext") && research.ClassListContains("incorrect"));

        // Setting the flag on this holder's world changes the next tooltip. With Pipes unlocked
        // the research line goes, leaving out includeMod drops "x5", and includeDescription false
        // drops the description.
        holder.world.data.researchData.unlocked[(int)ResearchId.Pipes] = true;
        var unlocked = new TooltipElement();
        InventoryItemPrototypes.instance.addItemTooltip(unlocked, InventoryItemPrototypeId.Obtainium, includeRecipe: true, includeDescription: false);
        Assert.Equal(new[] { "Obtainium", "Costs 1 Obtainium" }, texts(unlocked));

        var noDescription = new TooltipElement();
        InventoryItemPrototypes.instance.addItemTooltip(noDescription, InventoryItemPrototypeId.GreenSlate, includeRecipe: true, includeMod: true);
        // GreenSlate has no recipe, so neither a research nor a cost line appears, and no
        // description line appears either.
        Assert.Equal(new[] { "Green upgrade slate" }, texts(noDescription));
    }
}
