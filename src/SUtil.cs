using System;

public static class SUtil {
    /// <summary>
    /// Unlike Debug.Assert, stays in force in every build configuration.
    /// </summary>
    public static void ReleaseAssert(bool condition) {
        ReleaseAssert(condition, "Assertion failed");
    }

    public static void ReleaseAssert(bool condition, string message) {
        if (!condition) {
            throw new Exception(message);
        }
    }

    /// <summary>
    /// Fisher-Yates shuffle in place.
    /// </summary>
    public static void shuffle<T>(T[] array, System.Random random) {
        for (int i = array.Length - 1; i > 0; i--) {
            int j = random.Next(i + 1);
            (array[i], array[j]) = (array[j], array[i]);
        }
    }
}
