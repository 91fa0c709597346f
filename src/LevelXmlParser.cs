/*
 * Loads the level settings once, in Awake. The whole XML text asset is parsed, each level element
 * becomes a LevelProperty appended to the list, and the four getters only read fields back from
 * that list, so they give results only after Awake has run on this object.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads Resources/Levels.xml, one &lt;level&gt; per level in order, so entry 0 is level 1. The
/// getters take that 0-based index.
/// </summary>
public class LevelXmlParser : MonoBehaviour
{
    private List<LevelProperty> levels = new List<LevelProperty>();

    void Awake()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(Resources.Load<TextAsset>("Levels").text);

        // GetElementsByTagName matches level elements at any depth under the root, in document
        // order, and that order is what fixes each entry's index.
        foreach (XmlElement level in document.DocumentElement.GetElementsByTagName("level"))
        {
            LevelProperty property = new LevelProperty();
            // A missing attribute reads as an empty string, which makes Parse throw; bool.Parse
            // accepts "true" or "True".
            property.gemCount = int.Parse(level.GetAttribute("gemCount"));
            property.autoHit = bool.Parse(level.GetAttribute("autoHit"));
            property.stars = new int[]
            {
                int.Parse(level.GetAttribute("star1")),
                int.Parse(level.GetAttribute("star2")),
                int.Parse(level.GetAttribute("star3"))
            };
            // The invariant culture makes "2.5" read as 2.5 on any device; the int attributes
            // above use the current culture.
            property.timer = float.Parse(level.GetAttribute("timer"), CultureInfo.InvariantCulture);
            levels.Add(property);
        }
    }

    public int GetLevelGemCount(int index)
    {
        return levels[index].gemCount;
    }

    public bool GetLevelAutoHit(int index)
    {
        return levels[index].autoHit;
    }

    public int[] GetLevelStars(int index)
    {
        // Hands out the stored array itself, so writing into it changes the thresholds for every
        // later read.
        return levels[index].stars;
    }

    public float GetLevelTimer(int index)
    {
        return levels[index].timer;
    }
}
