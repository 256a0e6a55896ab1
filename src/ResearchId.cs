/// <summary>
/// Research topics that gate recipes; None means no research is needed.
/// </summary>
public enum ResearchId {
    None,
    Pipes,
    Platforms,
    OrganicsProcessing,
    Nanites,
    Lights,
    WorkshopAccess,
    OverrideModules,
    HackSpikes,
    PowerCellManufacture,
    DisintegrationTool,
    FixFoamHarvesting,
}
