// "Game Scene": the camera that follows the bowl, the "Game Manager" with the level's scripts, the
// world the level is built into, and the UI (its canvas sits far right of the level).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void GameScene()
        {
            // Resources.Load returns null when nothing exists at the path, so a missing prefab
            // leaves its field null rather than failing here.
            GameObject Prefab(string path) => Resources.Load<GameObject>(path);
            // Builds one placeholder sprite per index. For example, Sprites("Sky", 4) yields "Sky
            // 0" through "Sky 3".
            Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => Blank(name + " " + i)).ToArray();
            // Reads LoadingController.instance only when the lambda runs, that is at click time,
            // not while the scene is built.
            void Go(string scene) => LoadingController.instance.LoadSceneAnimation(scene);
            // Scales the component's object to zero but keeps it active, and returns the same
            // component so it can wrap a creation call inline. Player.Visible treats a zero scale
            // on the object or any parent as hidden, so Player.Press cannot reach buttons under it
            // until something scales it up.
            T Hide<T>(T c) where T : Component { c.transform.localScale = Vector3.zero; return c; }
            // White with zero alpha, so an image keeps its object while drawing nothing.
            Color clear = new Color(1, 1, 1, 0);

            // The shared camera from Common is placed at z -100 so it sits in front of the level.
            Transform cam = Common().transform;
            cam.position = new Vector3(0, 2, -100);
            Obj("Camera Overlay", cam).SetActive(false);
            // The follower's bottom pivot is a camera child created at offset 0, -5.
            TargetFollower follower = Add<TargetFollower>(cam.gameObject);
            follower.bottomPivot = Obj("Bottom Pivot", cam, 0, -5).transform;

            // Every level script lives on this one object, so they can all be reached through a
            // single GameObject.
            GameObject manager = Obj("Game Manager");
            LevelGenerator generator = Add<LevelGenerator>(manager);
            GameController game = Add<GameController>(manager);
            GameSceneUIManager ui = Add<GameSceneUIManager>(manager);
            InputController input = Add<InputController>(manager);
            AutoHit autoHit = Add<AutoHit>(manager);
            GemSpawner gems = Add<GemSpawner>(manager);
            Add<DifficultyManager>(manager);
            TappingGiftController gift = Add<TappingGiftController>(manager);
            LevelPieceGenerator pieces = Add<LevelPieceGenerator>(manager);
            RateUsController rateUs = Add<RateUsController>(manager);
            AdvantagePackController pack = Add<AdvantagePackController>(manager);

            SpriteRenderer background = SpriteObject("BackgroundMain", null);
            BackgroundController backgroundController = Add<BackgroundController>(background.gameObject);
            backgroundController.sizeX = 3;
            backgroundController.allClouds = Obj("Clouds").transform;
            for (int i = 0; i < 6; i++) SpriteObject("Cloud", backgroundController.allClouds);
            generator.background = background.transform;
            generator.backgroundSprites = Sprites("Sky", 4);
            // A new Color[4] holds four default colors, all channels zero, until something assigns
            // them.
            generator.backgroundColors = new Color[4];
            generator.levelStartTransform = Obj("Level Start").transform;
            // The chained assignment makes the follower's stop position the very transform the
            // generator uses as the level end.
            follower.stopPositon = generator.levelEndTransform = Obj("Level End").transform;
            generator.staticLevelsParent = Obj("Static Levels").transform;
            // The gem spawner takes the same parent as a GameObject, so both scripts work under
            // one hierarchy.
            gems.staticLevelsParent = generator.staticLevelsParent.gameObject;
            // Both scripts share one bowl parent object, and the follower tracks its transform.
            generator.bowlParent = autoHit.bowlParent = Obj("Bowl Parent");
            follower.bowlParent = generator.bowlParent.transform;
            gems.instantiatedGemsParent = Obj("Gems");
            gems.gemPrefab = Prefab("Gem");
            Transform basePart = generator.basePart = Obj("Base Part").transform;
            Add<Base>(basePart.gameObject).baseTrigger = SpriteObject("Base Trigger", basePart).transform;
            // Gravity ignores trigger colliders, so this box only reports contact and never stops
            // a falling bowl.
            BoxCollider2D baseBox = Add<BoxCollider2D>(basePart.gameObject); // on Base's object: it gets the trigger messages
            baseBox.isTrigger = true;
            baseBox.size = new Vector2(3, 0.4f);
            // Solid, non-trigger box 4 wide and 0.4 high, half a unit under the base. Gravity
            // stops the bowl on colliders like this, so this is what the bowl lands on.
            Add<BoxCollider2D>(Obj("Ground", basePart, 0, -0.5f)).size = new Vector2(4, 0.4f);

            // One container per PieceSpriteType value, each with four sprites named after the
            // value, "<value> 0" through "<value> 3".
            pieces.containers = Enum.GetValues(typeof(PieceSpriteType)).Cast<PieceSpriteType>()
                .Select(t => new PieceSpriteContainer { type = t, sprites = Sprites(t.ToString(), 4) }).ToArray();
            pieces.piecePrefab = Prefab("Pieces/Piece");
            pieces.wallPrefab = Prefab("Pieces/Wall");
            pieces.windGeneratorPrefab = Prefab("Pieces/Wind Generator");
            pieces.pinPrefab = Prefab("Pieces/Pin");
            pieces.piecesParent = Obj("Pieces").transform;

            // A mask with the single bit for ObstacleLayer set, shared by the input and auto-hit
            // scripts.
            input.obstacleMask = autoHit.ObstacleMask = 1 << ObstacleLayer;
            input.guideHand = SpriteObject("Guide Hand", null, 0.6f, 1.6f).gameObject;
            // The idle point and the auto hand both start at 2, -1.
            autoHit.idlePosition = Obj("Hand Idle", null, 2, -1).transform;
            autoHit.autoHand = Obj("Auto Hand", null, 2, -1);
            Add<Animator>(autoHit.autoHand);
            Transform hand = Obj("Hand", autoHit.autoHand.transform).transform;
            Obj("Hand Shadow", hand);
            Add<Anima2D.SpriteMeshInstance>(Obj("Hand Mesh", hand));

            // UI: the bar, the gem counter (child 1 its icon), the timer (child 1 punched).
            Transform canvas = Ui("Game Canvas", null, 1000, 0).transform;
            Transform bar = (ui.wrapperMainMenu = Ui("Wrapper_Main Menu", canvas)).transform;
            // Keeps the Image rather than the object; a click opens the pause panel.
            ui.pauseButton = Button("Pause", bar, ui.EnablePausePanel).GetComponent<Image>();
            ui.levelText = Label("Level Text", bar);
            game.numberOfUnitObjectsInBowlText = Label("Chicks Text", bar);
            // Writes indexes 0 to 2, so both arrays must already hold at least three slots.
            for (int i = 0; i < 3; i++)
            {
                // Stars start at zero scale, invisible until something scales them up.
                ui.starsInGame[i] = Hide(Picture("Star " + i, bar));
                ui.starCountText[i] = Label("Star Count " + i, bar);
            }
            // Sits directly on the canvas at 300, 800, outside the bar.
            Transform gemWrapper = Ui("Wrapper_Gem", canvas, 300, 800).transform;
            ui.gemCountText = Label("Gem Count Text", gemWrapper, "0");
            Picture("Gem Icon", gemWrapper, 60);
            // Nested in the bar but switched off just below.
            Transform time = (ui.wrapperTimeInGame = Ui("Wrapper_Time", bar)).transform;
            Picture("Time Icon", time);
            ui.timeText = Label("Time Text", time);
            time.gameObject.SetActive(false);
            // The advantage pack takes one-element arrays here; its single timer starts inactive.
            pack.timerWrappers = new[] { Ui("Wrapper_Advantage Time", bar) };
            pack.timerTexts = new[] { Label("Advantage Time Text", pack.timerWrappers[0].transform) };
            pack.timerWrappers[0].SetActive(false);
            // Transparent and not a raycast target, so it does not block clicks in this state.
            ui.inputDisabler = Picture("Input Disabler", canvas);
            ui.inputDisabler.color = clear;
            ui.inputDisabler.raycastTarget = false;
            ui.inGameFillStar = Blank("Star");
            ui.inPopFillStar = Blank("Pop Star");
            ui.emptyStar = Blank("Empty Star");

            // Pause panel: scales in on x.
            ui.wrapperPause = Ui("Wrapper_Pause", canvas);
            ui.pauseInputDisabler = Picture("Pause Input Disabler", ui.wrapperPause.transform);
            ui.pauseInputDisabler.color = clear;
            ui.pauseInputDisabler.raycastTarget = false;
            Transform back = (ui.pauseMenuBack = Ui("Pause Menu Back", ui.wrapperPause.transform)).transform;
            // Zero x-scale hides the whole panel's contents from Player.Press until the panel is
            // scaled in.
            back.localScale = new Vector3(0, 1, 1);
            generator.pauseBackground = Picture("Pause Background", back).transform;
            Button("Resume", back, ui.DisablePausePanel);
            Button("Menu", back, () => Go("Map Scene"));
            // Retry reloads this same scene through the loading animation.
            ui.retryButton = Button("Retry", back, () => Go("Game Scene")).GetComponent<Image>();
            (Transform music, Transform sound) = MusicAndSoundButtons(back, ui.SetMusicImage, ui.SetSoundImage);
            ui.musicOffImage = Picture("Music Off", music);
            ui.soundOffImage = Picture("Sound Off", sound);

            // Game-over and time-over panels wait off screen until they move to the target.
            ui.gameOverTargetPos = Ui("Game Over Target", canvas);
            // The iPhone X target sits 100 below the plain target.
            ui.gameOverTargetPosIphoneX = Ui("Game Over Target IphoneX", canvas, 0, -100);
            // The game-over panel starts 3000 above the screen and the time-over panel 3000 below.
            Transform over = (ui.wrapperGameOver = Ui("Wrapper_Game Over", canvas, 0, 3000)).transform;
            ui.gameOverLevelText = Label("Game Over Level Text", over);
            ui.gameOverEarnedGemText = Label("Earned Gem Text", over);
            ui.gameOverNumberOfUnitObjectsInBowlText = Label("Chicks In Bowl Text", over);
            for (int i = 0; i < 3; i++)
            {
                // Earned stars and their counts all start at zero scale.
                ui.earnedStars[i] = Hide(Picture("Earned Star " + i, over));
                ui.gameOverStarCountText[i] = Hide(Label("Game Over Star Count " + i, over));
            }
            (ui.turningBackStarUI = Ui("Turning Back Star", over)).SetActive(false);
            (ui.turningBackGemUI = Ui("Turning Back Gem", over)).SetActive(false);
            // These Button components are added without any click handler.
            Add<Button>(ui.moreStarButtonUI = Ui("More Star", over));
            Add<Button>(ui.moreGemButtonUI = Ui("More Gem", over));
            ui.newRecordUI = Ui("New Record", over);
            ui.starBackUI = Ui("Star Back", over);
            ui.counterBarUI = Ui("Counter Bar", over);
            ui.chicksCounterParentUI = Ui("Chicks Counter", over);
            // Resolves GameController.instance when clicked.
            ui.nextLevelButton = Button("Next Level", over, () => GameController.instance.NextLevel()).GetComponent<Button>();
            Transform timeOver = (ui.wrapperTimeOver = Ui("Wrapper_Time Over", canvas, 0, -3000)).transform;
            ui.timeOverEarnedGemText = Label("Time Over Gem Text", timeOver);
            ui.timeOverNumberOfUnitObjectsInBowlText = Label("Time Over Chicks Text", timeOver);
            ui.timeOverChicksCounterParentUI = Ui("Time Over Chicks Counter", timeOver);
            // Both panels get buttons named "Retry" and "Menu", as the pause panel does.
            // Player.Press takes the first visible object with the name, so which one responds
            // depends on which panel is visible.
            foreach (Transform panel in new[] { over, timeOver })
            {
                Button("Retry", panel, () => Go("Game Scene"));
                Button("Menu", panel, () => Go("Map Scene"));
            }

            // Gift egg: every grandchild of the egg's parent is a particle (ShakeGift plays them all).
            Image giftPanel = Picture("Gift Panel", canvas);
            // The panel's own Image does not catch clicks.
            giftPanel.raycastTarget = false;
            gift.inputDisabler = SpriteObject("Gift Disabler", giftPanel.transform);
            gift.inputDisabler.color = clear;
            generator.tappingEggBackground = SpriteObject("Egg Background", giftPanel.transform).transform;
            Transform eggWrapper = Ui("Egg Wrapper", giftPanel.transform).transform;
            // The egg is a button hidden by zero scale; each tap calls CountClick.
            gift.eggObject = Hide(Button("Egg", eggWrapper, gift.CountClick).GetComponent<Image>());
            Add<ParticleSystem>(Obj("Egg Shine", gift.eggObject.transform));
            Transform sparks = Obj("Egg Particles", eggWrapper).transform;
            // Only the crack is stored; the sparkle is found as a grandchild of the wrapper.
            gift.eggParticle = Add<ParticleSystem>(Obj("Crack", sparks));
            Add<ParticleSystem>(Obj("Sparkle", sparks));
            gift.giftButtons = Hide(Ui("Gift Buttons", giftPanel.transform).transform);
            Button("Use It", gift.giftButtons, gift.UseIt);
            Button("Continue", gift.giftButtons, gift.Continue);
            // Starts transparent, so the text is present but unseen.
            gift.unlockText = Label("Unlock Text", giftPanel.transform, "Unlocked!");
            gift.unlockText.color = clear;
            // One gift for each 25 levels up to 300 (border levels 10 … 300 take indices 0 … 12).
            gift.gifts = new List<string> { "chickType-owl", "bowlType-Bowl3", "gem-50", "chickType-penguin", "bowlType-Bowl4", "gem-75",
                "chickType-raven", "bowlType-Bowl5", "gem-100", "chickType-eagle", "bowlType-Bowl6", "gem-150", "chickType-lovebird" };
            // Six egg sprites stored on the gift script, and the egg shows the first one.
            gift.eggObject.sprite = (gift.sprites = Sprites("Egg", 6))[0];
            // One prefab per ChickTypes name, then Range(2, 5) adds "Bowl2" through "Bowl6".
            gift.giftObjects = Enum.GetNames(typeof(ChickTypes)).Concat(Enumerable.Range(2, 5).Select(b => "Bowl" + b))
                .Select(name => Prefab("Gifts/" + name)).ToList();
            gift.gemGift = Prefab("Gifts/Gem");

            rateUs.openGameOverPanelOnClose = true;
            // Rate us, as the menu's: five star buttons, each holding its lit image, and Rate.
            rateUs.rateUsPanel = SlidingPanel("Rate Us Panel", canvas, new Vector3(0, -3000, 0), Vector3.zero);
            // Each Select lambda gets its own i, so names run 1 to 5 while ratings run 0 to 4. For
            // example, "Star 3" calls ChangeRating(2).
            rateUs.images = Enumerable.Range(0, 5).Select(i => Picture("Star " + (i + 1) + " Lit",
                Button("Star " + (i + 1), rateUs.rateUsPanel.transform, () => rateUs.ChangeRating(i)).transform).gameObject).ToArray();
            Button("Rate", rateUs.rateUsPanel.transform, rateUs.Rate);
        }
    }
}
