// The host's input side: what a player (or a test) does to the running game.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Player
    {
        /// <summary>Fresh engine with the scenes and prefabs registered (nothing loaded yet).</summary>
        public static void Start()
        {
            Engine.Reset();
            Scenes.Register();
        }

        public static void LoadFirstScene()
        {
            Engine.LoadScene("Splash");
        }

        public static void Wait(float seconds) => Engine.Run(seconds);

        /// <summary>Press and release at a world point, one frame each.</summary>
        public static void Tap(float x, float y)
        {
            Vector3 viewport = Camera.main.WorldToViewportPoint(new Vector3(x, y, 0));
            Input.mousePosition = new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, 0);
            Input.down = true;
            Engine.Frame();
            Input.up = true;
            Engine.Frame();
        }

        /// <summary>Clicks a button that a player can see as Unity's OnClick would: it becomes the selected
        /// object, then its handler runs; what the handler throws is logged as an engine error.</summary>
        public static bool Press(string name)
        {
            GameObject button = Engine.objects.FirstOrDefault(o => o.name == name && Visible(o) && Scenes.buttons.ContainsKey(o));
            if (button == null) return false;
            EventSystem.current.currentSelectedGameObject = button;
            try { Scenes.buttons[button](); }
            catch (Exception e) { Engine.Report(e); }
            Engine.Frame();
            return true;
        }

        /// <summary>Active, and neither it nor a parent scaled to zero.</summary>
        static bool Visible(GameObject go) => go.activeInHierarchy && go.transform.lossyScale.x != 0 && go.transform.lossyScale.y != 0;

        public static void Key(KeyCode key)
        {
            Input.keys.Add(key);
            Engine.Frame();
        }

        /// <summary>Puts an object where physics would.</summary>
        public static bool Move(string name, float x, float y)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) return false;
            go.transform.position = new Vector3(x, y, go.transform.position.z);
            Engine.Frame();
            return true;
        }

        public static string Show()
        {
            string texts = string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Text>()).Where(t => t.text != "").Select(t => t.name + "=" + t.text));
            return "scene: " + Engine.sceneName + "\ntexts: " + texts + "\nprefs: " + PlayerPrefsText();
        }

        static string PlayerPrefsText()
        {
            var keys = new[] { ConstantsPlayerPrefKeys.gemCount, ConstantsPlayerPrefKeys.highestLevel, ConstantsPlayerPrefKeys.totalStarEarned,
                ConstantsPlayerPrefKeys.currentlySelectedBowl, ConstantsPlayerPrefKeys.currentlySelectedCharacter, "Music", "Sound" };
            return string.Join(", ", keys.Where(PlayerPrefs.HasKey).Select(k => k + "=" +
                (PlayerPrefs.GetString(k, null) ?? PlayerPrefs.GetInt(k).ToString())));
        }

        public static bool Command(string line)
        {
            string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float F(int i) => float.Parse(p[i], CultureInfo.InvariantCulture);
            switch (p[0])
            {
                case "wait": Wait(F(1)); return true;
                case "tap": Tap(F(1), F(2)); return true;
                case "press": if (!Press(string.Join(" ", p.Skip(1)))) Console.WriteLine("no button " + string.Join(" ", p.Skip(1))); return true;
                case "key": Key(Enum.Parse<KeyCode>(p[1])); return true;
                case "move": if (!Move(string.Join(" ", p.Skip(1).Take(p.Length - 3)), F(p.Length - 2), F(p.Length - 1))) Console.WriteLine("no object"); return true;
                case "show": Console.WriteLine(Show()); return true;
                default: return false;
            }
        }
    }
}
