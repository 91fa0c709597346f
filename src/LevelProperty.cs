using System;

/// <summary>
/// The settings of one level, read from Resources/Levels.xml.
/// </summary>
[Serializable]
public class LevelProperty
{
    public int gemCount;
    public bool autoHit;
    /// <summary>
    /// Chicks needed for one, two and three stars, ascending.
    /// </summary>
    public int[] stars;
    /// <summary>
    /// Seconds to finish the level; 0 means no timer.
    /// </summary>
    public float timer;
}
