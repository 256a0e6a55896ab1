/*
 * Builds a fixed table of inventory item definitions, indexed by the byte value of each item id,
 * and renders item tooltips from that table. The constructor declares each item through the nested
 * fluent builder and places it in the slot its id selects. It then asserts that no slot is filled
 * twice and that each defined id from 1 to 24 has an entry. Lookups go through the id indexer, but
 * the tooltip code reads the static instance, so that field must be assigned before any tooltip is
 * built. Tooltip content depends on the item's recipe and on the live world's research state.
 */
using UnityEngine;
using System;
using UnityEngine.UIElements;

public class InventoryItemPrototypes {
    /// <summary>
    /// Slot N holds the item whose id casts to byte N. Slots with no matching definition stay null.
    /// </summary>
    readonly InventoryItemPrototype[] itemPrototypes;

    public InventoryItemPrototype this[InventoryItemPrototypeId id] {
        get {
            // There is no range check. An id whose byte value is 25 or more throws
            // IndexOutOfRangeException, and an id with no definition yields null.
            return itemPrototypes[(byte)id];
        }
    }

    public InventoryItemPrototypes() {
        // The order of this list does not matter, because the loop below places each entry by its
        // id. Entries that skip a builder call keep whatever value InventoryItemPrototype gives
        // that field by default.
        var prototypeDefinitions = new InventoryItemPrototype[] {
            new Builder(InventoryItemPrototypeId.Obtainium, InventoryItemCategory.SpecialBuilding, "Obtainium")
                .description("The most useful material in the universe. Made of everything you can get.")
                .stackMod(5)
                .recipe(new ItemRecipePrototype() {
                    cost = 1,
                    requiredResearch = ResearchId.Pipes,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.Platform, InventoryItemCategory.SpecialBuilding, "Platform")
                .stackMod(5)
                .recipe(new ItemRecipePrototype() {
                    cost = 1,
                    requiredResearch = ResearchId.Platforms,
                })
                .build(),

            new Builder(InventoryItemPrototypeId.Congealer, InventoryItemCategory.Building, "Congealer")
                .description("Produces Chunks.")
                .recipe(new ItemRecipePrototype() {
                    cost = 500,
                    requiredResearch = ResearchId.OrganicsProcessing,
                })
                .build(),

            new Builder(InventoryItemPrototypeId.Loom, InventoryItemCategory.Building, "Loom")
                .description("Produces Filament.")
                .recipe(new ItemRecipePrototype() {
                    cost = 500,
                    requiredResearch = ResearchId.OrganicsProcessing,
                })
                .build(),

            new Builder(InventoryItemPrototypeId.BioVat, InventoryItemCategory.Building, "BioVat")
                .description("Produces Sludge.")
                .recipe(new ItemRecipePrototype() {
                    cost = 400,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.Cauldron, InventoryItemCategory.Building, "Cauldron")
                .description("Produces Endo and Exo.")
                .recipe(new ItemRecipePrototype() {
                    cost = 250,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.Reducer, InventoryItemCategory.Building, "Reducer")
                .description("Produces Gel.")
                .recipe(new ItemRecipePrototype() {
                    cost = 500,
                    requiredResearch = ResearchId.OrganicsProcessing,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.NanitePress, InventoryItemCategory.Building, "NanitePress")
                .description("Produces Nanites.")
                .recipe(new ItemRecipePrototype() {
                    cost = 500,
                    requiredResearch = ResearchId.Nanites,
                })
                .build(),

            new Builder(InventoryItemPrototypeId.VendingMachine, InventoryItemCategory.Building, "Vending machine")
                .description("Produces various items from Obtainium.")
                .recipe(new ItemRecipePrototype() {
                    cost = 500,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.LightUnit, InventoryItemCategory.Building, "Light Unit")
                .description("A placeable and self powered emergency lighting solution.")
                .recipe(new ItemRecipePrototype() {
                    cost = 5,
                    requiredResearch = ResearchId.Lights,
                })
                .build(),

            new Builder(InventoryItemPrototypeId.GreenSlate, InventoryItemCategory.UpgradeSlate, "Green upgrade slate")
                .build(),
            new Builder(InventoryItemPrototypeId.Socket, InventoryItemCategory.UpgradeSlate, "Fluid Socket")
                .description("Gives access to the fluid inside.")
                .recipe(new ItemRecipePrototype() {
                    cost = 100,
                    requiredResearch = ResearchId.WorkshopAccess,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.OverrideModule, InventoryItemCategory.UpgradeSlate, "Override Module")
                .description("A hacking tool for opening high security things.")
                .recipe(new ItemRecipePrototype() {
                    cost = 100,
                    requiredResearch = ResearchId.OverrideModules,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.HackSpike, InventoryItemCategory.UpgradeSlate, "Hack Spike")
                .description("A simple hacking tool for opening locked things.")
                .recipe(new ItemRecipePrototype() {
                    cost = 60,
                    requiredResearch = ResearchId.HackSpikes
                })
                .build(),
            new Builder(InventoryItemPrototypeId.PowerCell, InventoryItemCategory.UpgradeSlate, "Power Cell")
                .description("Used to upgrade machines.")
                .recipe(new ItemRecipePrototype() {
                    cost = 100,
                    requiredResearch = ResearchId.PowerCellManufacture,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.CapacityBottle, InventoryItemCategory.UpgradeSlate, "Capacity bottle")
                .build(),
            new Builder(InventoryItemPrototypeId.DisintegratorCharge, InventoryItemCategory.SpecialBuilding, "Disintegrator Charge")
                .description("Packaged nanites which can recycle objects made of Obtainium instantly.")
                .recipe(new ItemRecipePrototype() {
                    cost = 10,
                    requiredResearch = ResearchId.DisintegrationTool,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.PlasmaCell, InventoryItemCategory.UpgradeSlate, "Plasma Cell")
                .build(),
            new Builder(InventoryItemPrototypeId.Substrate, InventoryItemCategory.UpgradeSlate, "Tech Substrate")
                .description("A crystalline structure that serves as both Processor and Memory for modern computing.")
                .build(),

            new Builder(InventoryItemPrototypeId.EndGoalSink, InventoryItemCategory.SpecialBuilding, "Overclocker")
                .description("Speeds up various ship systems when placed nearby.")
                .recipe(new ItemRecipePrototype() {
                    cost = 50,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.Recycler, InventoryItemCategory.SpecialBuilding, "Recycler")
                .description("Converts Scrap into Obtainium.")
                .recipe(new ItemRecipePrototype() {
                    cost = 100,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.Refinery, InventoryItemCategory.SpecialBuilding, "Refinery")
                .description("Refines Aether into Matter and Flux.")
                .recipe(new ItemRecipePrototype() {
                    cost = 300,
                })
                .build(),
            new Builder(InventoryItemPrototypeId.Consolidator, InventoryItemCategory.SpecialBuilding, "Consolidator")
                .description("Collects Fixfoam and turns it into Scrap.")
                .recipe(new ItemRecipePrototype() {
                    cost = 150,
                    requiredResearch = ResearchId.FixFoamHarvesting,
                })
                .build(),
        };
        // Table size: each definition's id must cast to a byte below this, or the placement loop
        // below throws.
        var prototypeCount = 25;
        itemPrototypes = new InventoryItemPrototype[prototypeCount];

        // apply the prototype array and validate there are no duplicate indexes
        foreach (var prototype in prototypeDefinitions) {
            // Fails when two definitions share an id, because the first one already occupied that
            // slot.
            SUtil.ReleaseAssert(itemPrototypes[(byte)prototype.id] == null);
            // Each slot stores the prototype object the builder returned, not a copy.
            itemPrototypes[(byte)prototype.id] = prototype;
        }
        // verify - all enum values have a prototype
        for (byte i = 0; i < prototypeCount; i++) {
            // Only byte values 1 to 24 are checked here, so an enum value of 25 or more is never
            // tested by this loop.
            if (Enum.IsDefined(typeof(InventoryItemPrototypeId), i) && i != 0) {
                // 0 is null item prototype
                SUtil.ReleaseAssert(itemPrototypes[i] != null);
            }
        }
    }

    /// <summary>
    /// Shared table read by addItemTooltip. It is not assigned by the constructor, so it must be
    /// set before any tooltip is built.
    /// </summary>
    public static InventoryItemPrototypes instance;

    /// <summary>
    /// Fluent helper. Each setter writes into one prototype object and returns the builder so calls
    /// can chain, and build hands back that same object.
    /// </summary>
    class Builder {
        InventoryItemPrototype prototype = new InventoryItemPrototype();
        public Builder(InventoryItemPrototypeId id, InventoryItemCategory category, string name) {
            this.prototype.id = id;
            this.prototype.category = category;
            this.prototype.name = name;
        }

        public Builder stackMod(int stackMod) {
            prototype.stackMod = stackMod;
            return this;
        }

        public Builder recipe(ItemRecipePrototype recipe) {
            prototype.recipe = recipe;
            return this;
        }

        public Builder description(string description) {
            prototype.description = description;
            return this;
        }

        /// <summary>
        /// Calling build twice on one builder returns the same object both times, so later setter
        /// calls would change an already-built item.
        /// </summary>
        public InventoryItemPrototype build() {
            return prototype;
        }
    }

    /// <summary>
    /// Appends a heading, then an optional research warning, an optional cost line and an optional
    /// description, in that order. includeMod adds the stack size to the heading, includeRecipe
    /// turns on both recipe lines, and includeDescription turns on the description.
    /// </summary>
    public void addItemTooltip(TooltipElement tooltip, InventoryItemPrototypeId itemId, bool includeRecipe = false, bool includeMod = false, bool includeDescription = true) {
        // Reads the static instance rather than this object, so the table used is whichever one
        // that field holds.
        var prototype = InventoryItemPrototypes.instance[itemId];
        var title = prototype.name;
        // The stack size is shown only when above 1. For Obtainium, whose stackMod is 5, the
        // heading reads "Obtainium x5" when includeMod is set.
        if ((prototype.stackMod > 1) && includeMod) {
            title += string.Format(" x{0}", prototype.stackMod);
        }
        var heading = new Label() { name = "heading" };
        heading.text = title;
        heading.AddToClassList("hudtext-large");
        tooltip.Add(heading);
        // The recipe null test comes first, and && stops there when it fails. So the research
        // lookup on the next line, which && only reaches when this is true, never dereferences a
        // missing recipe. Items whose research is ResearchId.None never show the warning.
        var researchNeeded = prototype.recipe != null && prototype.recipe.requiredResearch != ResearchId.None && includeRecipe;
        // Queries the current world's research data, so the warning stops appearing once that
        // research is unlocked.
        researchNeeded = researchNeeded && !SystemHolder.instance.world.data.researchData.getUnlocked(prototype.recipe.requiredResearch);

        if (researchNeeded) {
            var researchLabel = new Label() { name = "description" };
            // Formats the enum member itself, so the text shows its name, for example "Requires
            // research Pipes" for Obtainium.
            researchLabel.text = string.Format("Requires research {0}", prototype.recipe.requiredResearch);
            researchLabel.AddToClassList("hudtext");
            // The extra incorrect class sets this warning apart from the plain hudtext lines that
            // follow.
            researchLabel.AddToClassList("incorrect");
            tooltip.Add(researchLabel);
        }

        // The cost line appears for any recipe when includeRecipe is set, even alongside the
        // research warning. For Congealer it reads "Costs 500 Obtainium".
        if (prototype.recipe != null && includeRecipe) {
            var costLabel = new Label() { name = "description" };
            costLabel.text = string.Format("Costs {0} Obtainium", prototype.recipe.cost);
            costLabel.AddToClassList("hudtext");
            tooltip.Add(costLabel);
        }
        // An item given no description keeps the default "", so it gets no description label.
        if ((prototype.description != "") && includeDescription) {
            var descriptionLabel = new Label() { name = "description" };
            descriptionLabel.text = prototype.description;
            descriptionLabel.AddToClassList("hudtext");
            tooltip.Add(descriptionLabel);
        }
    }
}
