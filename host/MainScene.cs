// "Main Scene": the main menu (MainSceneUIManager with its panels and settings), more games, rate us,
// the daily bonus check, the come-back notifications, the advantage pack timers and the shop
// (Purchaser, kept across scenes: on a later visit its new copy destroys itself and the menu uses the
// kept one through Purchaser.instance).
using System;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void MainScene()
        {
            Common();
            Transform canvas = Ui("Main Canvas", null).transform;
            MainSceneUIManager ui = Add<MainSceneUIManager>(canvas.gameObject);
            Vector3 hidden = new Vector3(0, -2400, 0);

            // A panel that slides up from below the screen, with its close button.
            GameObject Panel(string name, string close, Action onClose)
            {
                GameObject p = SlidingPanel(name, canvas, hidden, Vector3.zero);
                if (close != null) Button(close, p.transform, onClose);
                return p;
            }
            Image Overlay(string name)
            {
                Image i = Picture(name, canvas);
                i.color = new Color(0, 0, 0, 0);
                i.raycastTarget = false;
                return i;
            }
            GameObject Hidden(GameObject go)
            {
                go.SetActive(false);
                return go;
            }

            ui.localization = Add<LeanLocalization>(Obj("LeanLocalization"));
            Add<NotificationController>(Obj("Notification Controller")).localization = ui.localization;
            Add<DailyBonusController>(Obj("Daily Bonus Controller"));
            MoreGamesController moreGames = Add<MoreGamesController>(Obj("More Games Controller"));
            RateUsController rateUs = Add<RateUsController>(Obj("Rate Us Controller"));

            // Top bar: gems, level, login; the iPhone X place is lower, under the notch.
            ui.topWrapper = Ui("Top Wrapper", canvas, 0, 860);
            ui.topWrapperIphoneXPosition = Ui("Top Wrapper iPhone X", canvas, 0, 780);
            Transform top = ui.topWrapper.transform;
            ui.gemCountText = Label("Gem Count", top);
            ui.levelText = Label("Level", top);
            ui.loginButton = Button("Login", top, () => ui.SetFacebookLoginPanelActive(true));

            // Logo slides in from the left at Start; the play logo pulses and holds the play button.
            ui.logo = Ui("Logo", canvas, -1500, 500);
            ui.playLogo = Ui("Play Logo", canvas, 0, -100);
            ui.mainMenuPlayButton = Button("Play", ui.playLogo.transform, () => LoadingController.instance.LoadSceneAnimation("Map Scene"));
            ui.playButton = ui.mainMenuPlayButton.GetComponent<Button>();

            Transform menu = Ui("Menu Buttons", canvas, 0, -700).transform;
            ui.mainMenuShopButton = Button("Shop", menu, () => ui.EnableShopPanel());
            ui.mainMenuSettingsButton = Button("Settings", menu, () => ui.SetSettingsPanel());
            ui.mainMenuMoreGamesButton = Button("More Games", menu, () => ui.EnableMoreGamesPanel());
            ui.mainMenuDailyBonusButton = Button("Daily Bonus", menu, () => ui.EnableDailyBonusPanel());
            Button("Adv", menu, () => ui.EnableAdvPanel());
            Button("Chickz", menu, () => ui.EnableChickzCatalog());
            Button("Rate Us", menu, () => rateUs.SetRateUsPanelActive(true));

            // Clouds that drift across the menu and back.
            Transform clouds = Obj("Clouds").transform;
            Add<CloudController>(SpriteObject("Cloud", clouds, -2, 6).gameObject);
            Add<CloudController>(SpriteObject("Cloud", clouds, 2.5f, 3.5f).gameObject);

            ui.settingsBackground = Picture("Settings Background", canvas);
            ui.settingsBackground.enabled = false;
            ui.dailyBonusBackground = Overlay("Daily Bonus Background");

            // Settings open by scaling the pivot up from zero.
            ui.wrapperSettingsPivot = Ui("Settings Pivot", canvas);
            ui.wrapperSettingsPivot.transform.localScale = Vector3.zero;
            Transform settings = ui.wrapperSettingsPivot.transform;
            (Transform music, Transform sound) = MusicAndSoundButtons(settings, ui.SetMusicImage, ui.SetSoundImage);
            ui.musicOnImage = Picture("Music On", music);
            ui.musicOffImage = Picture("Music Off", music);
            ui.soundOnImage = Picture("Sound On", sound);
            ui.soundOffImage = Picture("Sound Off", sound);
            ui.facebookShareBonusObject = Ui("Facebook Share Bonus", settings);
            ui.facebookShareCompletedTick = Hidden(Ui("Facebook Share Tick", settings));
            ui.restoreButton = Ui("Restore", settings);

            ui.wrapperMoreGamesPanel = Panel("More Games Panel", "Close More Games", () => ui.DisableMoreGamesPanel());
            for (int i = 0; i < 3; i++)
            {
                int id = i;
                Button("Game " + i, ui.wrapperMoreGamesPanel.transform, () => moreGames.OpenStorePage(id));
            }
            ui.wrapperDailBonusPanel = Panel("Daily Bonus Panel", "Close Daily Bonus", () => ui.DisableDailyBonusPanel());
            ui.advPanel = Panel("Adv Panel", "Close Adv", () => ui.DisableAdvPanel());
            ui.chickzCatalog = Panel("Chickz Catalog", "Close Chickz", () => ui.DisableChickzCatalog());
            ui.notificationPermissionPanel = Hidden(Ui("Notification Permission Panel", canvas));
            ui.facebookLoginPanel = Panel("Login Panel", "Close Login", () => ui.SetFacebookLoginPanelActive(false));
            ui.facebookButton = Button("Facebook", ui.facebookLoginPanel.transform, () => FirebaseManager.instance.LoginWithFacebook()).GetComponent<Button>();
            ui.facebookErrorPanel = Panel("Login Error Panel", "Close Error", () => ui.SetFacebookErrorPanelActive(false));
            ui.loadingInputDisabler = Overlay("Loading Input Disabler");
            ui.loadingBar = Hidden(Ui("Loading Bar", canvas));

            // Rate us: five star buttons, each holding its lit image (rateUs.images).
            rateUs.rateUsPanel = Panel("Rate Us Panel", null, null);
            rateUs.images = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                int index = i;
                Transform star = Button("Star " + (i + 1), rateUs.rateUsPanel.transform, () => rateUs.ChangeRating(index)).transform;
                rateUs.images[i] = Picture("Star " + (i + 1) + " Lit", star).gameObject;
            }
            Button("Rate", rateUs.rateUsPanel.transform, () => rateUs.Rate());

            // Advantage pack: its time left in the adv panel and the top bar (shown while a pack runs).
            AdvantagePackController pack = Add<AdvantagePackController>(Obj("Advantage Pack Controller"));
            GameObject advTimer = Hidden(Ui("Adv Pack Timer", ui.advPanel.transform));
            GameObject topTimer = Hidden(Ui("Top Pack Timer", top));
            pack.timerWrappers = new[] { advTimer, topTimer };
            pack.timerTexts = new[] { Label("Adv Pack Time", advTimer.transform), Label("Top Pack Time", topTimer.transform) };
            pack.advantagePackCanvasCostText = Label("Adv Pack Cost", ui.advPanel.transform);
            // No billing: the buy button is never wired, so nothing activates a pack.
            pack.advantagePackPanelBuyButton = Add<Button>(Picture("Adv Pack Buy", ui.advPanel.transform).gameObject);

            // Shop: Purchaser > Shop Canvas > Shop Panel (with its markers beside it). The close button
            // lives on the kept object, so it reaches the current menu through its instance.
            Purchaser shop = Add<Purchaser>(Obj("Purchaser"));
            GameObject shopPanel = SlidingPanel("Shop Panel", Ui("Shop Canvas", shop.transform).transform, hidden, Vector3.zero);
            ui.wrapperShopPanel = shopPanel;
            Button("Close Shop", shopPanel.transform, () => MainSceneUIManager.instance.DisableShopPanel());
            shop.advantagePackWrapper = Ui("Advantage Pack Item", shopPanel.transform);
            shop.advantagePackSplitter = Ui("Advantage Pack Splitter", shopPanel.transform);
            shop.timeWrapper = Hidden(Ui("Shop Pack Timer", shopPanel.transform));
            shop.timeText = Label("Shop Pack Time", shop.timeWrapper.transform);
        }
    }
}
