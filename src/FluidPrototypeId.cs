/// <summary>
/// Fluid kinds a point carries or requires; pipe points use None.
/// </summary>
public enum FluidPrototypeId {
    None,
    Chunks,
    Filament,
    Sludge,
    Endo,
    Exo,
    Gel,
    Nanites,
}
