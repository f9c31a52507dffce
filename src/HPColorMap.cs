using UnityEngine;

/// <summary>
/// Colour of a ball or block by its value: values up to bands[i] take colors[i], larger values the
/// last colour.
/// </summary>
public static class HPColorMap {
    private static readonly int[] bands = { 1, 3, 5, 10, 20, 40 };
    private static readonly Color[] colors = {
        new Color(0.45f, 0.85f, 0.95f), new Color(0.35f, 0.9f, 0.45f), new Color(0.95f, 0.9f, 0.3f),
        new Color(1f, 0.6f, 0.2f), new Color(0.95f, 0.3f, 0.3f), new Color(0.85f, 0.3f, 0.75f),
        new Color(0.55f, 0.3f, 0.9f)
    };

    public static Color GetColor(int value) {
        int i = 0;
        while (i < bands.Length && value > bands[i]) {
            i++;
        }
        return colors[i];
    }
}
