// The scenes and prefabs that Unity would load, built in code with blank placeholder art: each
// builder makes the objects in the child order the scripts index, sets the inspector fields and wires
// each button to its handler as Unity's OnClick would. This file holds the shared helpers and "Splash".
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Each button object and the handler its OnClick runs.</summary>
        public static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
        public const int ObstacleLayer = 8;

        public static void Register()
        {
            buttons.Clear();
            Engine.scenes["Splash"] = Splash;
            Engine.scenes["Main Scene"] = MainScene;
            Engine.scenes["Map Scene"] = MapScene;
            Engine.scenes["Game Scene"] = GameScene;
            Engine.Build(Prefabs);
        }

        static void Splash()
        {
            Common();
            Transform canvas = Ui("Splash Canvas", null).transform;
            Image logo = Add<Image>(Ui("Logo", canvas));
            logo.color = new Color(1, 1, 1, 0);
            Add<Splash>(Obj("Splash")).logo = logo;

            Add<GoogleAnalyticsV4>(Obj("GAv4"));
            GameObject music = Obj("Music Manager");
            MusicManager musicManager = Add<MusicManager>(music);
            musicManager.main = Add<AudioSource>(Obj("Main Music", music.transform));
            musicManager.side = Add<AudioSource>(Obj("Side Music", music.transform));
            GameObject sound = Obj("Sound Manager");
            SoundManager soundManager = Add<SoundManager>(sound);
            soundManager.main = Add<AudioSource>(sound);
            soundManager.sounds = new[] { new AudioClip("Tap"), new AudioClip("Gem"), new AudioClip("Star"), new AudioClip("Win") };

            GameObject loading = Obj("Loading Controller");
            Image cover = Add<Image>(Ui("Loading Cover", loading.transform));
            cover.color = new Color(1, 1, 1, 0);
            cover.raycastTarget = false;
            Add<LoadingController>(loading).cover = cover;
            Add<PlayerProfile>(Obj("Player Profile"));
            GameObject adManager = Obj("Ad Manager");
            Add<AdmostController>(adManager);
            Add<LevelXmlParser>(adManager);
            Add<LevelPrefController>(Obj("Level Pref Controller"));
            GameObject firebase = Obj("Firebase Manager");
            Add<JsonEditor>(firebase);
            Add<FirebaseManager>(firebase);
        }

        /// <summary>What every scene has: the main camera (with the back key) and an event system.</summary>
        static Camera Common()
        {
            GameObject cameraObject = Obj("Main Camera", null, 0, 0, -100);
            cameraObject.tag = "MainCamera";
            Add<AndroidExit>(cameraObject);
            Add<EventSystem>(Obj("EventSystem"));
            return Add<Camera>(cameraObject);
        }

        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            GameObject go = new GameObject(name);
            if (parent) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>A UI object (RectTransform) at a local position.</summary>
        public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

        public static Text Label(string name, Transform parent, string text = "")
        {
            Text t = Add<Text>(Ui(name, parent));
            t.text = text;
            return t;
        }

        public static Image Picture(string name, Transform parent, float x = 0, float y = 0) => Add<Image>(Ui(name, parent, x, y));

        /// <summary>A button (Image + Button) whose OnClick runs the handler.</summary>
        public static GameObject Button(string name, Transform parent, Action onClick)
        {
            GameObject go = Ui(name, parent);
            Add<Image>(go);
            Add<Button>(go);
            buttons[go] = onClick;
            return go;
        }

        /// <summary>The Music and Sound buttons: each switches its manager, then shows its state through the UI's image setter.</summary>
        static (Transform, Transform) MusicAndSoundButtons(Transform parent, Action<bool> setMusicImage, Action<bool> setSoundImage)
        {
            Transform music = Button("Music", parent, () =>
            {
                MusicManager.instance.ChangeMusicManagerStatus();
                setMusicImage(MusicManager.instance.IsMusicActive());
            }).transform;
            Transform sound = Button("Sound", parent, () =>
            {
                SoundManager.instance.ChangeSoundManagerStatus();
                setSoundImage(SoundManager.instance.IsSoundActive());
            }).transform;
            return (music, sound);
        }

        /// <summary>A panel that slides between two markers (siblings of the panel); it starts at the start marker.</summary>
        public static GameObject SlidingPanel(string name, Transform parent, Vector3 start, Vector3 final)
        {
            GameObject panel = Ui(name, parent, start.x, start.y);
            UIElementsAnimationPositions marks = Add<UIElementsAnimationPositions>(panel);
            marks.startPosition = Ui(name + " Start", parent, start.x, start.y);
            marks.finalPosition = Ui(name + " Final", parent, final.x, final.y);
            return panel;
        }

        public static Sprite Blank(string name) => new Sprite(name);

        public static SpriteRenderer SpriteObject(string name, Transform parent, float x = 0, float y = 0)
        {
            SpriteRenderer r = Add<SpriteRenderer>(Obj(name, parent, x, y));
            r.sprite = Blank(name);
            return r;
        }
    }
}
