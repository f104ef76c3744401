/*
 * The menu's jobs (shared/DESIGN.md section 7, jobs 1 to 9), played through the player's scenes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests wait 3.5 seconds after Boot, the time the first test shows the splash needs to give
/// way to the menu.
/// </summary>
public class MenuTests
{
    [Fact]
    public void Start_ShowsTheSplashThenTheMenuWithItsMusic()
    {
        Play.Boot();
        Assert.Equal("SplashScene", Engine.SceneName);
        // The menu theme must not play within 2.5 seconds but must play within the next second, so
        // the splash ends between 2.5 and 3.5 seconds.
        Assert.DoesNotContain("MenuTheme", Play.Do("wait 2.5"));
        Assert.Contains("[sound] MenuTheme", Play.Do("wait 1"));
        Assert.Equal("MenuScene", Engine.SceneName);
        Assert.True(Play.Shown("StartScreen"));
    }

    [Fact]
    public void Navigation_BackKeyReturnsThenQuits_AndLinksOpen()
    {
        Play.Boot();
        Play.Do("wait 3.5", "tap Play");
        Assert.True(Play.Shown("ModeSelect"));
        Assert.False(Play.Shown("StartScreen"));
        Play.Do("tap Story", "tap Back");
        Assert.True(Play.Shown("ModeSelect"));
        Assert.False(Play.Shown("LevelSelect"));
        Play.Do("key escape");
        Assert.True(Play.Shown("StartScreen"));
        Assert.False(Play.Shown("ModeSelect"));
        var links = Play.Do("tap RateUs", "tap Privacy", "tap MoreGames");
        // Each opened link prints one line starting with [open], so three taps give three such
        // lines, one of them a market link.
        Assert.Equal(3, links.Split('\n').Count(l => l.StartsWith("[open] ")));
        Assert.Contains("[open] market://details?id=", links);
        Assert.False(Engine.quitRequested);
        Play.Do("key escape");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void ModeSelection_LockedModeExplains_UnlockedModeOpensItsStartScreen()
    {
        Play.Boot();
        Play.Do("wait 3.5", "tap Play", "tap Survival");
        Assert.True(Play.Shown("SurvivalLock"));
        Assert.True(Play.Shown("TimeTrialLock"));
        Assert.Contains("clear level 5", Play.Text("InfoText"));
        Play.Do("tap OkInfo", "tap TimeTrial");
        Assert.Contains("clear level 10", Play.Text("InfoText"));
        Assert.False(Play.Shown("ModeStart"));

        // A second Boot gives a fresh game, and setting the level 5 key before reaching the menu
        // opens Survival but leaves TimeTrial locked.
        Play.Boot();
        PlayerPrefz.SetBool("LEVEL_5_UNLOCKED", true);
        Play.Do("wait 3.5", "tap Play");
        Assert.False(Play.Shown("SurvivalLock"));
        Assert.True(Play.Shown("TimeTrialLock"));
        Play.Do("tap Survival");
        Assert.True(Play.Shown("ModeStart"));
        Assert.False(Play.Shown("ModeSelect"));
        Assert.Equal(LevelManager.GameModes.Survival, LevelManager.gameMode);
        Play.Do("tap Back");
        Assert.True(Play.Shown("ModeSelect"));
    }

    [Fact]
    public void LevelGrid_ShowsSavedStarsAndLocks_AndAnOpenLevelStartsTheGame()
    {
        Play.Boot();
        // LEVEL_1_UNLOCKED opens the second level, and LEVEL_0_TOTALSTARS gives the first level
        // two of its three stars.
        PlayerPrefz.SetBool("LEVEL_1_UNLOCKED", true);
        PlayerPrefs.SetInt("LEVEL_0_TOTALSTARS", 2);
        Play.Do("wait 3.5", "tap Play", "tap Story");
        var items = Play.Get<LevelManager>("LevelGrid").levelItems;
        Assert.Equal(15, items.Length);
        // The grid has 15 items labelled 1 to 15 in order; index 2, the third level, is locked and
        // shows its lock image.
        Assert.Equal(Enumerable.Range(1, 15).Select(i => i.ToString()), items.Select(i => i.levelNumber.text));
        Assert.Equal(new[] { "StarFull", "StarFull", "StarEmpty" }, items[0].stars.Select(s => s.sprite.name));
        Assert.Equal(new[] { true, true, false }, items.Take(3).Select(i => i.GetComponent<Button>().interactable));
        Assert.True(items[2].lockImage.activeSelf);
        Assert.Contains("not on screen", Play.Do("tap Level3"));

        // Starting level 2 plays the gameplay music and stores the level's index counted from 0,
        // so levelId is 1.
        var output = Play.Do("tap Level2");
        Assert.Contains("[sound] BgScore", output);
        Assert.Equal("GamePlayScene", Engine.SceneName);
        Assert.Equal(1, LevelManager.levelId);
    }

    /// <summary>
    /// Reads an exposed parameter of the player's audio mixer and returns what GetFloat wrote to
    /// its out value.
    /// </summary>
    static float Mixer(string parameter)
    {
        float value;
        Player.Mixer.GetFloat(parameter, out value);
        return value;
    }

    [Fact]
    public void Settings_AreSavedAppliedAndRestoredAtTheNextStart()
    {
        // A fresh temporary name is taken and the file deleted, so the first Boot finds no saved
        // prefs and starts from defaults; the finally block removes the file whatever the outcome.
        var prefs = Path.GetTempFileName();
        File.Delete(prefs);
        try
        {
            Play.Boot(prefs);
            Play.Do("wait 3.5", "tap Settings");
            Assert.True(Play.Shown("MusicOn"));
            Assert.False(Play.Shown("MusicOff"));
            Play.Do("tap MusicOn", "tap SoundOn", "tap VibrationOn");
            // Turning music and sound off sets both mixer parameters to -80, the mixer's silent
            // level in decibels, and each toggle swaps which button is shown.
            Assert.Equal(-80f, Mixer("MainMusicVolume"));
            Assert.Equal(-80f, Mixer("SfxVolume"));
            Assert.True(Play.Shown("MusicOff"));
            Assert.False(Play.Shown("VibrationOn"));

            Play.Boot(prefs);
            // The music level is forced to 0 before the menu loads, so -80 afterwards can only
            // come from the settings saved in the file.
            Player.Mixer.SetFloat("MainMusicVolume", 0f);
            Play.Do("wait 3.5");
            Assert.Equal(-80f, Mixer("MainMusicVolume"));
            Assert.False(Play.Get<Settings>("UI").vibSettings);
            Play.Do("tap Settings");
            Assert.True(Play.Shown("MusicOff"));
            Assert.False(Play.Shown("SoundOn"));
            Play.Do("tap MusicOff");
            Assert.Equal(0f, Mixer("MainMusicVolume"));
            Assert.Equal(-80f, Mixer("SfxVolume"));
        }
        finally
        {
            File.Delete(prefs);
        }
    }

    [Fact]
    public void Shop_BuysWithBrains_RefusesWithoutEnough_AndAtTheLimit()
    {
        Play.Boot();
        Play.Do("wait 3.5", "tap Shop");
        // A fresh game shows 20 brains. Buying meat leaves 10, so it costs 10, and its row then
        // reads 2/5.
        Assert.Equal("x20", Play.Get<PowerupsShopManager>("ShopPanel").brainsAmountTxt.text);
        Assert.Contains("[sound] Buy", Play.Do("tap BuyMeat"));
        Assert.Equal("2/5", Play.Get<SpecialPowerItem>("MeatRow").powerupAmountTxt.text);
        Assert.Equal(10, PlayerPrefs.GetInt("PLAYER_BRAINS"));
        Assert.Equal(2, PlayerPrefs.GetInt("Meat Lure_AMOUNT"));

        Play.Do("tap BuyBomb");
        Assert.Equal("Not enough brains", Play.Text("PopupText"));
        Assert.True(Play.Shown("Popup"));
        // Bomb costs more than the 10 brains left, so the refusal shows a popup and changes
        // neither the bomb count, still at the default 1, nor the brains.
        Assert.Equal(1, PlayerPrefs.GetInt("Bomb_AMOUNT", 1));
        Assert.Equal(10, PlayerPrefs.GetInt("PLAYER_BRAINS"));

        Play.Do("tap ClosePopup");
        PlayerPrefs.SetInt("Thunder_AMOUNT", 5);
        Play.Do("tap BuyThunder");
        Assert.Equal("You have reached max limit of this powerup", Play.Text("PopupText"));
        Assert.Equal(10, PlayerPrefs.GetInt("PLAYER_BRAINS"));
    }

    [Fact]
    public void Store_ShowsPacks_IsNotPaidHere_AndAPaidPurchaseAddsBrains()
    {
        Play.Boot();
        var output = Play.Do("wait 3.5", "tap Store");
        // Purchasing cannot initialise in this run, so the store logs the failure. A pack bought
        // through its button is then refused and writes no brains at all.
        Assert.Contains("OnInitializeFailed InitializationFailureReason:PurchasingUnavailable", output);
        var packs = Play.Find("StorePanel").GetComponentsInChildren<InAppItem>();
        Assert.Equal(6, packs.Length);
        Assert.Equal("50", packs[0].quantityText.text);
        Assert.Equal("$0.99", packs[0].priceText.text);
        Assert.Equal("$49.99", packs[5].priceText.text);
        Assert.Contains("BuyProductID FAIL. Not initialized.", Play.Do("tap BuyPack1"));
        Assert.False(PlayerPrefs.HasKey("PLAYER_BRAINS"));

        var store = Play.Get<IAPManager>("StorePanel");
        // A purchase event handed straight to ProcessPurchase stands for a paid purchase.
        // brains_pack2 leaves 140 brains, shown as x140, and unlocks achievement 9, whose panel is
        // gone after 3.1 seconds.
        store.ProcessPurchase(new PurchaseEventArgs(new Product("brains_pack2")));
        Assert.Equal(140, PlayerPrefs.GetInt("PLAYER_BRAINS"));
        Assert.Equal("x140", store.brainAmountTxt.text);
        Assert.True(store.achievementUnlockPanel.activeSelf);
        Assert.True(PlayerPrefz.GetBool("ACHIEVEMENT_9"));
        Play.Do("wait 3.1");
        Assert.False(store.achievementUnlockPanel.activeSelf);
    }

    [Fact]
    public void HighScores_ListEachTable_OrSayThereAreNone()
    {
        Play.Boot();
        Play.Do("wait 3.5", "tap HighScores");
        Assert.True(Play.Shown("NoHighScores"));
        Assert.False(Play.Shown("Score1"));

        Play.Boot();
        // Each table holds ten scores. The Survival tab opens first and lists 90 and 40, and the
        // TimeRush tab shows its zeros as 0.
        PlayerPrefz.SetIntArray("SURVIVAL_HIGHSCORES", new[] { 90, 40, 0, 0, 0, 0, 0, 0, 0, 0 });
        PlayerPrefz.SetIntArray("TIMERUSH_HIGHSCORES", new[] { 75, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
        Play.Do("wait 3.5", "tap HighScores");
        Assert.False(Play.Shown("NoHighScores"));
        Assert.Equal("90", Play.Text("Score1"));
        Assert.Equal("40", Play.Text("Score2"));
        Assert.True(Play.Shown("SurvivalActive"));
        Play.Do("tap TimeRushTab");
        Assert.Equal("75", Play.Text("Score1"));
        Assert.Equal("0", Play.Text("Score2"));
        Assert.True(Play.Shown("TimeRushActive"));
        Assert.False(Play.Shown("SurvivalActive"));
    }

    [Fact]
    public void Spin_GivesAndSavesItsPrize_ThenLocksAndSaysThereIsNoSpin()
    {
        Play.Boot();
        Play.Do("wait 3.5", "tap Spin");
        var spin = Play.Get<SpinTimer>("SpinPanel").spinButton.GetComponent<Button>();
        Assert.True(spin.interactable);
        Assert.False(Play.Shown("SpinTime"));
        // Total adds the brains, default 20, and the three powerup counts, default 1 each, so a
        // fresh game totals 23; a prize of 10 brains would make it 33.
        int Total() => PlayerPrefs.GetInt("PLAYER_BRAINS", 20) + new[] { "Meat Lure", "Bomb", "Thunder" }.Sum(n => PlayerPrefs.GetInt(n + "_AMOUNT", 1));

        // One second in, the wheel is still turning: no prize panel shows, back is disabled, and a
        // second tap on Spin gets the no-spin message.
        Play.Do("tap Spin", "wait 1");
        Assert.False(Play.Shown("PrizePanel"));
        Assert.False(Play.Get<SpinWheel>("Wheel").backButton.interactable);
        Play.Do("tap Spin");
        Assert.Equal("You do not have a spin. Come back tomorrow for more spins", Play.Text("PrizeText"));
        Play.Do("tap OK", "wait 20");
        Assert.Equal("You get a free spin", Play.Text("PrizeText"));   // seed 7 lands on the free spin: no wait, Spin stays on
        Assert.True(spin.interactable);
        Assert.False(PlayerPrefs.HasKey("SPIN_WHEEL_TIME"));
        Play.Do("tap OK", "tap Spin", "wait 20");

        var prize = Play.Text("PrizeText");
        Assert.True(Play.Shown("PrizePanel"));
        Assert.True(Play.Shown("PrizeImage"));
        var won = new[] { "5 brains", "10 brains", "3 Meat", "3 Bombs", "3 Thunder", "a Bomb", "free spin", "did not win" };
        var gains = new[] { 5, 10, 3, 3, 3, 1, 0, 0 };
        // FindIndex takes the first phrase the prize text contains and compares that prize's gain
        // with the total's rise over 23.
        Assert.Equal(gains[System.Array.FindIndex(won, prize.Contains)], Total() - 23);
        Assert.True(PlayerPrefs.HasKey("SPIN_WHEEL_TIME"));
        Assert.False(spin.interactable);
        Assert.Contains("not on screen", Play.Do("tap Spin"));
        Assert.True(Play.Shown("SpinTime"));
        // After a spent spin the time is saved, Spin is disabled and cannot be tapped, and the
        // countdown starts just under 24 hours.
        Assert.StartsWith("23:59:", Play.Text("SpinTime"));
    }
}
