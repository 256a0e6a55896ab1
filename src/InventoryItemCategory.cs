/// <summary>
/// Broad item groups; Obtainium is expected to be a SpecialBuilding.
/// </summary>
public enum InventoryItemCategory {
    SpecialBuilding,
    Building,
    UpgradeSlate,
}
