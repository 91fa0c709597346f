using UnityEngine;

public static class OptimizationScaler
{
    /// <summary>
    /// Width over height, for example 0.5625 for 1080 by 1920 and about 0.46 for an iPhone X.
    /// </summary>
    public static float ScreenRate()
    {
        return (float)Screen.width / Screen.height;
    }
}
