/*
 * Holds one unlocked flag per ResearchId, indexed by the enum's integer value.
 */
using System;

public class ResearchData {
    public bool[] unlocked = new bool[Enum.GetValues<ResearchId>().Length];

    public bool getUnlocked(ResearchId id) {
        return unlocked[(int)id];
    }
}
