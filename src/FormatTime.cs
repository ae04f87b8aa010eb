/// <summary>
/// Turns milliseconds into minutes and seconds, truncated: 125500 ms gives "02:05".
/// </summary>
public static class FormatTime {
    // "mm:ss", two digits each.
    public static string ToString(float ms) {
        int seconds = (int)(ms / 1000);
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
