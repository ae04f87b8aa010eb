/// <summary>
/// Returns part as a percentage of total: 15 of 60 gives 25.
/// </summary>
public static class VRMath {
    public static float FloatToPercent(float total, float part) {
        return part / total * 100;
    }
}
