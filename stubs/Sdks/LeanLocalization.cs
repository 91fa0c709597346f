// Stands in for the Lean Localization plug-in's LeanLocalization component. The game has one
// language (English); its phrases are the "name = text" lines of Resources/Phrases.txt.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization : MonoBehaviour
    {
        private static Dictionary<string, string> phrases;

        public static string GetTranslationText(string name)
        {
            if (phrases == null)
            {
                phrases = new Dictionary<string, string>();
                foreach (string line in Resources.Load<TextAsset>("Phrases").text.Split('\n'))
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        phrases[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                    }
                }
            }
            return phrases[name];
        }
    }
}
