public class WorldData {
    /// <summary>
    /// Set by every edit of the pipe network; NodeLogic.updateIfNeeded recomputes it only while set.
    /// </summary>
    public bool dirty;
    public ResearchData researchData = new ResearchData();
}
