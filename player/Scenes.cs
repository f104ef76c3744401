/*
 * SplashScene and MenuScene as the editor holds them: their objects, the Inspector's values and
 * the buttons' OnClick lists (shared/DESIGN.md section 5), built with a few small helpers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// MenuScene turns each name into a Sound with a 1-second clip and volume 1, and hands them to
    /// AudioManager as sounds.
    /// </summary>
    static readonly string[] SoundNames =
    {
        "BabyBorn", "Bomb", "BoyHit", "BoyRun", "Buy", "Click", "Digger", "Dog", "Electric", "GameOver", "Meat",
        "NormalTurret", "Spark", "Star1", "Star2", "Star3", "Teleport", "ZombieStart", "ZombieSmash1",
        "ZombieSmash2", "ZombieSmash3",
    };

    #region Helpers
    /// <summary>
    /// Parents the object first (null makes it a root), then places it at world (x, y, 0), then
    /// sets its active flag. An object made inactive here also hides its children from Player.Tap
    /// and Show, which check activeInHierarchy.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.position = new Vector3(x, y, 0f);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The text defaults to empty.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A null sprite name gives an Image with no sprite, and Player.Show skips such images.
    /// </summary>
    static Image Picture(string name, GameObject parent, string sprite, bool active = true)
    {
        var image = Obj(name, parent, active).AddComponent<Image>();
        image.sprite = sprite == null ? null : new Sprite(sprite);
        return image;
    }

    /// <summary>
    /// Listeners are added, and later run, in the order given. With no actions, as for the high
    /// score tabs, the caller adds listeners afterwards.
    /// </summary>
    static Button Btn(string name, GameObject parent, params Action[] onClick)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        foreach (var call in onClick) button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// Show and Hide return closures over the object, so they can sit in a button's OnClick list.
    /// </summary>
    static Action Show(GameObject go) { return () => go.SetActive(true); }
    static Action Hide(GameObject go) { return () => go.SetActive(false); }

    /// <summary>
    /// Clips default to 1 second; the two themes below are 120.
    /// </summary>
    static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }
    #endregion

    public static void SplashScene()
    {
        Obj("Splash").AddComponent<SplashScreen>();
    }

    public static void MenuScene()
    {
        var audioObject = Obj("AudioManager");
        audioObject.tag = "AudioManager";
        // AudioManager, UIManager and Settings all receive Player.Mixer or the click sound from
        // here. The object carries the AudioManager tag.
        var audio = audioObject.AddComponent<AudioManager>();
        audio.audioMixer = Player.Mixer;
        audio.menuTheme = Clip("MenuTheme", 120f);
        audio.bgScore = Clip("BgScore", 120f);
        audio.sounds = SoundNames.Select(n => new Sound { name = n, clip = Clip(n), volume = 1f }).ToArray();
        audio.musicSource = audioObject.AddComponent<AudioSource>();
        Action click = audio.ClickSound;

        var ui = Obj("UI");
        var uiManager = ui.AddComponent<UIManager>();
        var settings = ui.AddComponent<Settings>();
        settings.audioMixer = Player.Mixer;

        var startScreen = Obj("StartScreen");
        var modeSelect = Obj("ModeSelect", null, false);
        var levelSelect = Obj("LevelSelect", null, false);
        var modeStart = Obj("ModeStart", null, false);
        // The screens array order is modeSelect, levelSelect, startScreen, modeStart. The start
        // screen is the only one active when the scene loads. SetGoBackPage gets 0 from Play and 1
        // from the mode buttons.
        uiManager.screens = new[] { modeSelect, levelSelect, startScreen, modeStart };

        var shopPanel = Obj("ShopPanel", null, false);
        var storePanel = Obj("StorePanel", null, false);
        var highScorePanel = Obj("HighScorePanel", null, false);
        var spinPanel = Obj("SpinPanel", null, false);
        var settingsPanel = Obj("SettingsPanel", null, false);

        // Play hides the start screen and shows mode select in one press. The other start buttons
        // only show a panel, and each panel has its own Close.
        Btn("Play", startScreen, click, Hide(startScreen), Show(modeSelect), () => uiManager.SetGoBackPage(0));
        Btn("Shop", startScreen, click, Show(shopPanel));
        Btn("Store", startScreen, click, Show(storePanel));
        Btn("HighScores", startScreen, click, Show(highScorePanel));
        Btn("Spin", startScreen, click, Show(spinPanel));
        Btn("Settings", startScreen, click, Show(settingsPanel));
        Btn("RateUs", startScreen, click, uiManager.RateUs);
        Btn("Privacy", startScreen, click, uiManager.OnClickOpenPrivacy);
        Btn("MoreGames", startScreen, click, uiManager.OpenMoreGames);

        var levelGrid = Obj("LevelGrid", levelSelect);
        var levelManager = levelGrid.AddComponent<LevelManager>();
        levelManager.uiManager = uiManager;

        var modeSelection = modeSelect.AddComponent<ModeSelectionManager>();
        // Story also switches screens itself, showing level select and hiding mode select;
        // Survival and TimeTrial only call LevelManager and SetGoBackPage.
        Btn("Story", modeSelect, click, levelManager.SetStoryMode, Show(levelSelect), Hide(modeSelect), () => uiManager.SetGoBackPage(1));
        modeSelection.survivalButton = Btn("Survival", modeSelect, click, () => levelManager.SetSurvivalMode(3), () => uiManager.SetGoBackPage(1));
        // The lock images are children of their buttons, so they show and hide with them.
        modeSelection.survivalLock = Picture("SurvivalLock", modeSelection.survivalButton.gameObject, "Lock").gameObject;
        modeSelection.timeTrialButton = Btn("TimeTrial", modeSelect, click, () => levelManager.SetTimeTrialMode(3), () => uiManager.SetGoBackPage(1));
        modeSelection.timeTrialLock = Picture("TimeTrialLock", modeSelection.timeTrialButton.gameObject, "Lock").gameObject;
        Btn("Back", modeSelect, click, uiManager.GoBackToPage);
        var infoPanel = Obj("InfoPanel", modeSelect, false);
        levelManager.gameModeInfoPanel = infoPanel;
        levelManager.gameModeInfoText = Label("InfoText", infoPanel);
        Btn("OkInfo", infoPanel, click, Hide(infoPanel));

        // Fifteen tiles, Level1 to Level15, sit in LevelGrid. Every tile repeats the child names
        // Number, Star1 to Star3 and Lock, so Player.Find by those names returns the first tile's.
        for (int i = 1; i <= 15; i++)
        {
            var level = Obj("Level" + i, levelGrid);
            var item = level.AddComponent<LevelItem>();
            item.levelNumber = Label("Number", level);
            item.stars = new[] { Picture("Star1", level, "StarEmpty"), Picture("Star2", level, "StarEmpty"), Picture("Star3", level, "StarEmpty") };
            item.starsFillEmptySpirtes = new[] { new Sprite("StarEmpty"), new Sprite("StarFull") };
            item.lockImage = Picture("Lock", level, "Lock").gameObject;
            // The tile object is the Button itself, so listeners are added directly: click, then
            // OnClickLevel, then GamePlayScene. That order runs the level item's handler before
            // the scene load.
            var button = level.AddComponent<Button>();
            button.onClick.AddListener(click);
            button.onClick.AddListener(item.OnClickLevel);
            button.onClick.AddListener(levelManager.GamePlayScene);
        }
        Btn("Back", levelSelect, click, uiManager.GoBackToPage);

        Btn("Start", modeStart, click, levelManager.GamePlayScene);
        Btn("Back", modeStart, click, uiManager.GoBackToPage);

        // Shop and Store use audio.BuySound and audio.ClickSound directly; the high score and spin
        // panels take the click delegate.
        ShopPanel(shopPanel, audio);
        StorePanel(storePanel, audio);
        HighScorePanel(highScorePanel, click);
        SpinPanel(spinPanel, click);

        settings.musicButtonOn = Btn("MusicOn", settingsPanel, click, settings.MusicOff).gameObject;
        settings.musicButtonOff = Btn("MusicOff", settingsPanel, click, settings.MusicOn).gameObject;
        settings.soundButtonOn = Btn("SoundOn", settingsPanel, click, settings.SoundOff).gameObject;
        settings.soundButtonOff = Btn("SoundOff", settingsPanel, click, settings.SoundOn).gameObject;
        settings.vibButtonOn = Btn("VibrationOn", settingsPanel, click, settings.VibrationOff).gameObject;
        settings.vibButtonOff = Btn("VibrationOff", settingsPanel, click, settings.VibrationOn).gameObject;
        Btn("Close", settingsPanel, click, Hide(settingsPanel));
    }

    static void ShopPanel(GameObject panel, AudioManager audio)
    {
        var shop = panel.AddComponent<PowerupsShopManager>();
        var amounts = new[] { "Meat", "Bomb", "Thunder" }.Select(row =>
        {
            var go = Obj(row + "Row", panel);
            var item = go.AddComponent<SpecialPowerItem>();
            item.powerupName = Label("Name", go);
            item.description = Label("Description", go);
            item.powerupAmountTxt = Label("Amount", go);
            item.spriteImage = Picture("Icon", go, null);
            // The buy sound plays before BuyPowerupOnClick runs.
            Btn("Buy" + row, go, audio.BuySound, item.BuyPowerupOnClick);
            return item.powerupAmountTxt;
        }).ToArray();
        // The amount labels come back in row order: Meat, Bomb, Thunder.
        shop.meatAmountTxt = amounts[0];
        shop.bombAmountTxt = amounts[1];
        shop.thunderAmountTxt = amounts[2];
        shop.brainsAmountTxt = Label("Brains", panel);
        shop.popupDisplay = Obj("Popup", panel, false);
        shop.popDisplayText = Label("PopupText", shop.popupDisplay);
        Btn("ClosePopup", shop.popupDisplay, audio.ClickSound, Hide(shop.popupDisplay));
        Btn("Close", panel, audio.ClickSound, Hide(panel));
    }

    static void StorePanel(GameObject panel, AudioManager audio)
    {
        var store = panel.AddComponent<IAPManager>();
        // coins and prices run parallel to the ids. Index 2, for example, is brains_pack3 with 300
        // coins at $4.99.
        var coins = new[] { 50, 120, 300, 700, 1500, 4000 };
        var prices = new[] { "$0.99", "$1.99", "$4.99", "$9.99", "$19.99", "$49.99" };
        store.iapItems = Enumerable.Range(0, 6).Select(i => new IAPItem
        {
            id = "brains_pack" + (i + 1), priceLocal = prices[i], coins = coins[i], icon = new Sprite("BrainPack" + (i + 1)),
        }).ToArray();
        for (int i = 0; i < 6; i++)
        {
            // A for loop has one shared variable, so lambdas capturing i would all see 6 after the
            // loop and call BuyCoins(6). Copying to pack gives each button its own index, 0 to 5.
            int pack = i;
            var row = Obj("Pack" + (i + 1), panel);
            var item = row.AddComponent<InAppItem>();
            item.iconImg = Picture("Icon", row, null);
            item.quantityText = Label("Quantity", row);
            item.priceText = Label("Price", row);
            Btn("BuyPack" + (i + 1), row, audio.BuySound, () => store.BuyCoins(pack));
        }
        store.brainAmountTxt = Label("Brains", panel);
        // The store has its own hidden achievement panel, separate from the gameplay scene's.
        store.achievementUnlockPanel = Obj("AchievementPanel", panel, false);
        store.achievementTitle = Label("AchievementTitle", store.achievementUnlockPanel);
        store.achievementDescription = Label("AchievementDescription", store.achievementUnlockPanel);
        Btn("Restore", panel, audio.ClickSound, store.RestorePurchases);
        Btn("Close", panel, audio.ClickSound, Hide(panel));
    }

    static void HighScorePanel(GameObject panel, Action click)
    {
        var scores = panel.AddComponent<HighScoreManager>();
        // Rank labels read "1" to "10", and every score starts as "0".
        scores.srNo = Enumerable.Range(1, 10).Select(i => Label("Rank" + i, panel, i.ToString())).ToArray();
        scores.textHighScores = Enumerable.Range(1, 10).Select(i => Label("Score" + i, panel, "0")).ToArray();
        scores.noHighscoreTxt = Label("NoHighScores", panel, "No high scores yet").gameObject;
        // The tabs start with no listeners so their active images can be made as children first.
        // The lambdas read scores.survivalActiveImage and timeRushActiveImage when clicked.
        var survivalTab = Btn("SurvivalTab", panel);
        var timeRushTab = Btn("TimeRushTab", panel);
        scores.survivalActiveImage = Picture("SurvivalActive", survivalTab.gameObject, "TabActive").gameObject;
        scores.timeRushActiveImage = Picture("TimeRushActive", timeRushTab.gameObject, "TabActive").gameObject;
        survivalTab.onClick.AddListener(click);
        survivalTab.onClick.AddListener(() => scores.SurvivalHighScoreDisplay(scores.survivalActiveImage));
        timeRushTab.onClick.AddListener(click);
        timeRushTab.onClick.AddListener(() => scores.TimeHighScoreDisplay(scores.timeRushActiveImage));
        Btn("Close", panel, click, Hide(panel));
    }

    static void SpinPanel(GameObject panel, Action click)
    {
        // The wheel and the timer reference each other (timer.spinWheel and wheel.spinTime), and
        // both hold the same Spin button.
        var wheel = Obj("Wheel", panel).AddComponent<SpinWheel>();
        var timer = panel.AddComponent<SpinTimer>();
        timer.cooldownTimer = panel.AddComponent<CooldownTimeManager>();
        timer.cooldownTimer.saveLocation = "SPIN_WHEEL_TIME";
        // 24 * 60 * 60 = 86400.
        timer.maxNewSpinTime = 24 * 60 * 60;
        timer.spinWheel = wheel;
        timer.remainingTimeTxt = Label("SpinTime", panel);
        wheel.spinTime = timer;
        // The prize list holds eight entries. The first curve is linear from 0 to 1; the second
        // reaches 0.8 at 0.4, then 1 at 1.
        wheel.prize = new System.Collections.Generic.List<int> { 5, 3, 10, 3, 0, 3, 1, 1 };
        wheel.animationCurves = new System.Collections.Generic.List<AnimationCurve>
        {
            new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)),
            new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.4f, 0.8f), new Keyframe(1f, 1f)),
        };
        wheel.brainImage = new Sprite("Brain");
        wheel.brainCanImage = new Sprite("BrainCan");
        wheel.bombImage = new Sprite("Bomb");
        wheel.meatImage = new Sprite("Meat");
        wheel.thunderImage = new Sprite("Thunder");
        wheel.retryImage = new Sprite("Retry");
        wheel.noPrizeImage = new Sprite("NoPrize");
        wheel.spinButton = Btn("Spin", panel, click, wheel.Spin);
        timer.spinButton = wheel.spinButton.gameObject;
        // The Close button is also the wheel's backButton, so the wheel holds both of its panel's
        // main buttons.
        wheel.backButton = Btn("Close", panel, click, Hide(panel));
        wheel.prizePanel = Obj("PrizePanel", panel, false);
        wheel.prizePanelImage = Picture("PrizeImage", wheel.prizePanel, null);
        wheel.prizePanelText = Label("PrizeText", wheel.prizePanel);
        Btn("OK", wheel.prizePanel, click, Hide(wheel.prizePanel));
    }
}
