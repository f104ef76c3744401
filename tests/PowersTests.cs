/*
 * The game scene's powers and modes (shared/DESIGN.md section 7, jobs 5 in the pause panel, 10
 * and 18 to 23), reached from the menu through the player's scenes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tests drive whole scenes through the Play helper and check the visible results, the saved
/// PlayerPrefs keys and the fields of the live objects.
/// </summary>
public class PowersTests
{
    [Fact]
    public void Meat_SlowsAndConfusesForThreeSeconds_SpendsTheSavedStock()
    {
        Play.Level(1);
        // The 4.5 s wait lets zombies spawn; without it the array would be empty and the All
        // checks would pass trivially, which is why NotEmpty guards them.
        Play.Do("wait 4.5");
        var zombies = Play.Tagged("Enemy").Select(g => g.GetComponent<Enemy>()).ToArray();
        Assert.NotEmpty(zombies);
        Assert.Contains("[sound] Meat", Play.Do("tap Meat"));
        // The slow divides moveSpeed by three, e.g. a moveSpeed of 1.5 reads as 0.5 until the 3 s
        // wait restores it.
        Assert.All(zombies, z => Assert.Equal(z.moveSpeed / 3, z.speed));
        Assert.All(zombies, z => Assert.Equal("Confused", z.animator.lastTrigger));
        Assert.Equal("0", Play.Text("MeatCount"));
        // The default of -1 tells a missing key from a stored zero, so this proves the spent stock
        // was written back as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Meat Lure_AMOUNT", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("MEAT_USED"));
        Assert.False(Play.Get<Button>("Meat").interactable);
        Play.Do("wait 3");
        Assert.All(zombies, z => Assert.Equal(z.moveSpeed, z.speed));
        Assert.All(zombies, z => Assert.Equal("NotConfused", z.animator.lastTrigger));
    }

    [Fact]
    public void Bomb_KillsWhatIsNearAndEveryDog_OthersWalkOn()
    {
        Play.Level(1);
        // Near at (3,2) and the dog at (6,7) are hit, while far at (-6,7) is left standing; the
        // dog's distance shows dogs are hit by type rather than by range.
        var near = Play.Spawn("Zombie", 3f, 2f).GetComponent<Enemy>();
        var far = Play.Spawn("Zombie", -6f, 7f).GetComponent<Enemy>();
        var dog = Play.Spawn("Dog", 6f, 7f).GetComponent<Dog>();
        Play.Do("wait 0.1");
        Assert.Contains("[sound] Bomb", Play.Do("tap Bomb"));
        Assert.True(near.smashed);
        Assert.True(dog.smashed);
        Assert.False(far.smashed);
        // The 25 points come from the two smashed targets together.
        Assert.Equal("Score: 25", Play.Text("Score"));
        Assert.True(Play.Shown("Explosion"));
        Assert.Equal(1, PlayerPrefs.GetInt("BOMBS_USED"));
        Assert.Equal(0, PlayerPrefs.GetInt("Bomb_AMOUNT", -1));
        Play.Do("wait 1.1");
        Assert.False(Play.Shown("Explosion"));
        // Unity's overloaded == reports a destroyed object as null, so this shows the smashed
        // zombie is removed within the 1.1 s while the other survives.
        Assert.True(near == null);
        Assert.True(far != null);
        Assert.False(Play.Get<Button>("Bomb").interactable);
    }

    [Fact]
    public void Lightning_StrikesWhatItTouchesForThreeSeconds()
    {
        Play.Level(1);
        // The struck zombie at (3,2) and the dog at (-3,4) are touched by the strike, but the
        // zombie at (8,4) is not.
        var struck = Play.Spawn("Zombie", 3f, 2f).GetComponent<Enemy>();
        var dog = Play.Spawn("Dog", -3f, 4f).GetComponent<Dog>();
        var aside = Play.Spawn("Zombie", 8f, 4f).GetComponent<Enemy>();
        Play.Do("wait 0.1");
        var output = Play.Do("tap Lightning");
        Assert.Contains("[sound] Electric", output);
        Assert.Contains("[sound] Spark", output);
        Assert.True(Play.Shown("Thunder"));
        Assert.False(Play.Shown("Lightning"));
        Assert.Equal("Electrecuted", struck.animator.lastTrigger);
        Assert.True(dog.smashed);
        Assert.False(aside.smashed);
        Assert.Equal("Score: 25", Play.Text("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("ELECTRIC_USED"));
        Assert.True(PlayerPrefz.GetBool("ACHIEVEMENT_5"));
        Play.Do("wait 3");
        Assert.False(Play.Shown("Thunder"));
        // After 3 s the effect and the button image swap back, so Thunder hides and Lightning
        // shows again.
        Assert.True(Play.Shown("Lightning"));
        Assert.False(Play.Get<Button>("Lightning").interactable);
    }

    [Fact]
    public void SpecialAttacks_ResetTheCombo_EvenWithNoStock()
    {
        Play.Level(1);
        var attacks = Play.Get<SpecialAttackManager>("SpecialAttackManager");
        // With all three stocks at zero, each attack can only reach the combo reset and not its
        // effect.
        attacks.foodAttackAmount = attacks.explosionAttackAmount = attacks.thunderAttackAmount = 0;
        // Method groups are cast to Action so the three attacks run through one loop with the
        // combo set to 4 before each.
        foreach (Action attack in new Action[] { attacks.FoodAttack, attacks.ExplosionAttack, attacks.StartElectricAttack })
        {
            GameManager._instance.comboMultiplier = 4;
            attack();
            Assert.Equal(0, GameManager._instance.comboMultiplier);
        }
        // No MEAT_USED key and no shown explosion prove that the empty stock stops the effect
        // after the combo has already been reset.
        Assert.False(PlayerPrefs.HasKey("MEAT_USED"));
        Assert.False(Play.Shown("Explosion"));
    }

    [Fact]
    public void Turrets_ADroppedTurretIsCollected_StartedItFiresUpItsColumnAndCoolsDown()
    {
        Play.Level(1);
        var zombie = Play.Spawn("Zombie", 6f, 6f).GetComponent<Enemy>();
        Play.Do("wait 0.1");
        GameObject drop = null;
        // A drop does not come from every SpawnDropItem call, so the loop retries up to 500 times
        // and stops at the first turret drop clone.
        for (int i = 0; i < 500 && drop == null; i++)
        {
            zombie.SpawnDropItem();
            drop = Engine.Objects.FirstOrDefault(g => g.name == "TurretDrop(Clone)");
        }
        Assert.NotNull(drop);
        Play.Do("wait 0.1");
        // The collectible's type names the matching count text, turret and start button, so the
        // rest of the test follows whichever type dropped.
        var type = drop.GetComponent<TurretCollectible>().collectibleType.ToString();
        // Two clicks are made on the drop; after them the count reads 1 and the drop is gone
        // within 0.5 s.
        Play.Click(drop);
        Play.Click(drop);
        Assert.Equal("1", Play.Text(type + "Count"));
        Play.Do("wait 0.5");
        Assert.True(drop == null);

        var turret = Play.Get<Turret>(type + "Turret");
        // The target is placed at the turret's x so it stands in the column the turret fires up.
        var target = Play.Spawn("Zombie", turret.transform.position.x, 3f).GetComponent<Enemy>();
        Play.Do("wait 0.1");
        Play.Do("tap Start" + type, "wait 1");
        Assert.True(target.smashed);
        Assert.Equal("0", Play.Text(type + "Count"));
        // A fill above zero shows the cooldown began when the turret was started, and the 4.5 s
        // wait below lets it run out to 0 and turn the turret off.
        Assert.True(turret.cooldownImage.fillAmount > 0f);
        Assert.True(GameManager._instance.scores >= 10);
        Play.Do("wait 4.5");
        Assert.False(turret.turretActive);
        Assert.Equal(0f, turret.cooldownImage.fillAmount);
    }

    [Fact]
    public void Drops_BrainAddsBrains_TimeAddsTimeInTimeTrial_LifeGivesAHeartInSurvival()
    {
        Play.Level(1);
        Play.Spawn("BrainDrop", 0f, 0f);
        Play.Do("wait 0.1");
        Assert.Equal(25, PlayerPrefs.GetInt("PLAYER_BRAINS"));

        Play.Boot();
        Play.StartMode("TimeTrial");
        Play.Do("wait 1");
        float time = GameManager._instance.timeTrialTime;
        Play.Spawn("TimeDrop", 0f, 0f);
        Play.Do("wait 0.1");
        // The 0.1 s wait also ticks the countdown, so a drop worth 10 s leaves time + 9.9,
        // compared to two decimals.
        Assert.Equal(time + 10f - 0.1f, GameManager._instance.timeTrialTime, 2);

        Play.Boot();
        Play.StartMode("Survival");
        Play.Do("wait 0.1");
        // A zombie spawned at (8,-6.5) reaches the player within 1 s and costs a life, taking
        // lives from 3 to 2 and hiding Heart1.
        Play.Spawn("Zombie", 8f, -6.5f);
        Play.Do("wait 1");
        Assert.Equal(2, GameManager._instance.lives);
        Assert.False(Play.Shown("Heart1"));
        Play.Spawn("LifeDrop", 0f, 0f);
        Play.Do("wait 0.1");
        Assert.Equal(3, GameManager._instance.lives);
        Assert.True(Play.Shown("Heart1"));
    }

    [Fact]
    public void Survival_WavesRepeat_UntilTheLivesAreGone_ThenTheHighScoresAndABonusForANewBest()
    {
        Play.Boot();
        // Ten saved scores with a best of 5 make any score above 5 a new best.
        PlayerPrefz.SetIntArray("SURVIVAL_HIGHSCORES", new[] { 5, 3, 0, 0, 0, 0, 0, 0, 0, 0 });
        Play.StartMode("Survival");
        Play.Do("wait 3.5");
        Assert.False(Play.Shown("LevelText"));
        Assert.False(Play.Shown("WaveProgress"));
        Assert.True(Play.Shown("Hearts"));
        var spawner = Play.Get<WaveSpawner>("Spawner");
        Assert.Same(Configurations.Instance.survivalWave, spawner.waves);
        // Setting the last wave then completing it shows the index wraps to 0 and the spawner
        // returns to Counting, so survival waves repeat.
        spawner.nextWave = spawner.waves.Length - 1;
        spawner.WaveCompleted();
        Assert.Equal(0, spawner.nextWave);
        Assert.Equal(WaveSpawner.SpawningState.Counting, spawner.state);

        Play.Click(Play.Walkers()[0]);
        int score = GameManager._instance.scores;
        Assert.True(score > 5);
        // Up to 60 waits of 0.5 s give the walkers 30 s to take every life and bring up the high
        // score panel.
        for (int i = 0; i < 60 && !Play.Shown("HighScorePanel"); i++) Play.Do("wait 0.5");
        Assert.Equal(0, GameManager._instance.lives);
        // The new score goes in front and the rest shift down, so the ten entries become {score,
        // 5, 3, 0, …} and the last 0 drops off.
        Assert.Equal(new[] { score, 5, 3, 0, 0, 0, 0, 0, 0, 0 }, PlayerPrefz.GetIntArray("SURVIVAL_HIGHSCORES"));
        Assert.Equal(score.ToString(), Play.Text("HighScoreScore"));
        Assert.Equal(score.ToString(), Play.Text("HighScoreBest"));
        // The bonus is read as the brains above 20 and must be 1 to 3, matching the "x n" text on
        // the panel.
        int bonus = PlayerPrefs.GetInt("PLAYER_BRAINS") - 20;
        Assert.InRange(bonus, 1, 3);
        Assert.Equal("x " + bonus, Play.Text("HighScoreBonus"));
    }

    [Fact]
    public void TimeTrial_CountsDownWithoutLosingLives_ThenSavesTheHighScore()
    {
        Play.Boot();
        Play.StartMode("TimeTrial");
        Play.Do("wait 4");
        Assert.False(Play.Shown("Hearts"));
        // After the 4 s wait the timer text reads 0 : 56.
        Assert.Equal("0 : 56", Play.Text("TimeLeft"));
        Play.Click(Play.Walkers()[0]);
        int score = GameManager._instance.scores;
        Play.Do("wait 20");
        Assert.Equal(3, GameManager._instance.lives);
        Assert.Equal(GameManager.GameState.Running, GameManager._instance.gameState);
        // The 4, 20 and 37 s waits add up to 61 s, by which point the timer has run out and the
        // panel shows.
        Play.Do("wait 37");
        Assert.True(Play.Shown("HighScorePanel"));
        Assert.Equal(score, PlayerPrefz.GetIntArray("TIMERUSH_HIGHSCORES")[0]);
    }

    [Fact]
    public void InGameSettings_SwitchTheMixerAndVibration_AndAreSaved()
    {
        Play.Boot();
        // Sound is saved as off before the level starts, so the pause panel opens on SoundOff.
        PlayerPrefz.SetBool("SOUND_SETTING", false);
        Play.StartLevel(1);
        Play.Do("tap Continue", "tap Pause");
        Assert.True(Play.Shown("SoundOff"));
        Play.Do("tap MusicOn", "tap VibrationOn");
        float music;
        Player.Mixer.GetFloat("MainMusicVolume", out music);
        // Muting music sets its mixer group to -80 dB, and unmuting sound puts SfxVolume back to 0
        // dB.
        Assert.Equal(-80f, music);
        // The default of true means a false reading can only come from a stored false.
        Assert.False(PlayerPrefz.GetBool("MUSIC_SETTING", true));
        Assert.False(GameManager._instance.vibSetting);
        Assert.False(PlayerPrefz.GetBool("VIBERATION_SETTING", true));
        Play.Do("tap SoundOff", "tap VibrationOff");
        float sound;
        Player.Mixer.GetFloat("SfxVolume", out sound);
        Assert.Equal(0f, sound);
        Assert.True(GameManager._instance.vibSetting);
        Assert.False(Play.Shown("SoundOff"));
    }

    [Fact]
    public void VideoReward_ShowsAfterItsWait_GivesAMeatLure_AndCloseResumesTheGame()
    {
        Play.Level(1);
        Play.Do("wait 1");
        Assert.False(Play.Shown("FreeMeat"));
        Assert.True(PlayerPrefs.HasKey("VIDEO_REWARD_TIME"));

        Play.Boot();
        // A reward time six minutes in the past, stored as the ToBinary value in text, makes the
        // free meat button show once the game is paused.
        PlayerPrefs.SetString("VIDEO_REWARD_TIME", DateTime.Now.AddMinutes(-6).ToBinary().ToString());
        Play.StartLevel(1);
        Play.Do("tap Continue", "tap Meat", "tap Pause");
        Assert.True(Play.Shown("FreeMeat"));
        Assert.Contains("[ad] rewardedVideo", Play.Do("tap FreeMeat"));
        Assert.Equal(1, PlayerPrefs.GetInt("Meat Lure_AMOUNT"));
        Assert.Equal("1", Play.Text("RewardMeatCount"));
        Assert.True(Play.Shown("RewardPanel"));
        Assert.False(Play.Shown("FreeMeat"));
        Play.Do("tap CloseReward");
        Assert.False(Play.Shown("RewardPanel"));
        Assert.Equal(GameManager.GameState.Running, GameManager._instance.gameState);
        Assert.Equal(1f, Time.timeScale);

        // The lure won in the game is at once the game's own stock: shown, usable, and spent from the saved count.
        Assert.Equal("1", Play.Text("MeatCount"));
        Assert.Contains("[sound] Meat", Play.Do("tap Meat"));
        Assert.Equal(0, PlayerPrefs.GetInt("Meat Lure_AMOUNT", -1));
    }

    [Fact]
    public void Sounds_PlayOnAFreePooledSource_AndStopSoundStopsThem()
    {
        Play.Boot();
        Play.Do("wait 3.5");
        var audio = AudioManager._instance;
        // The music source is left out so the pool holds only the sources used for effects.
        var pool = audio.GetComponentsInChildren<AudioSource>().Where(s => s != audio.musicSource).ToArray();
        audio.PlaySound("Bomb");
        audio.PlaySound("Bomb");
        audio.PlaySound("Dog");
        // Two Bomb calls land on two different sources, so a playing source is not reused, and Dog
        // takes a third.
        Assert.Equal(2, pool.Count(s => s.isPlaying && s.clip.name == "Bomb"));
        audio.StopSound("Bomb");
        Assert.DoesNotContain(pool, s => s.isPlaying && s.clip.name == "Bomb");
        // Stopping Bomb stops both of its sources but leaves the Dog sound and the music playing.
        Assert.Single(pool, s => s.isPlaying);
        Assert.True(audio.musicSource.isPlaying);
    }
}
