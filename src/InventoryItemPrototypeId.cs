/// <summary>
/// Byte-backed, since InventoryItemPrototypes indexes its array by the byte value; every value must
/// stay below the catalogue's size of 25.
/// </summary>
public enum InventoryItemPrototypeId : byte {
    None = 0,
    Obtainium,
    Platform,
    Congealer,
    Loom,
    BioVat,
    Cauldron,
    Reducer,
    NanitePress,
    VendingMachine,
    LightUnit,
    GreenSlate,
    Socket,
    OverrideModule,
    HackSpike,
    PowerCell,
    CapacityBottle,
    DisintegratorCharge,
    PlasmaCell,
    Substrate,
    EndGoalSink,
    Recycler,
    Refinery,
    Consolidator,
}
