/*
 * The game scene's jobs (shared/DESIGN.md section 7, jobs 11 to 17), reached from the menu
 * through the player's scenes.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots a fresh game through Play and drives it with text commands; if a step prints an
/// exception, the test fails.
/// </summary>
public class GameTests
{
    [Fact]
    public void StoryLevel_WaitsOnItsIntro_ThenSpawnsTheLevelsWavesDownTheRoad()
    {
        Play.Boot();
        Play.StartLevel(1);
        Assert.True(Play.Shown("ZombieIntro"));
        // Five seconds with the intro up bring no enemy, and a time scale of 0 shows that the game
        // is held.
        Play.Do("wait 5");
        Assert.Empty(Play.Tagged("Enemy"));
        Assert.Equal(0f, Time.timeScale);

        Play.Do("tap Continue", "wait 3.5");
        Assert.Equal("Level: 1", Play.Text("LevelText"));
        Assert.False(Play.Shown("TimeLeft"));
        var spawner = Play.Get<WaveSpawner>("Spawner");
        // Same checks identity: the spawner must hold the very waves array of levelData's first
        // entry, which serves level 1.
        Assert.Same(Configurations.Instance.levelData[0].waves, spawner.waves);
        // The bar's maximum is the enemy total over all waves, so waves of 5 and 3 would give 8.
        Assert.Equal(spawner.waves.Sum(w => w.amount), Play.Get<Slider>("WaveProgress").maxValue);
        var zombie = Play.Tagged("Enemy")[0];
        // A new zombie starts between 6.5 and 8 and must be below 7.5 one second later, so it
        // walks toward lower y while the bar grows.
        Assert.InRange(zombie.transform.position.y, 6.5f, 8f);
        float progress = Play.Get<Slider>("WaveProgress").value;
        Assert.True(progress > 0);
        Play.Do("wait 1");
        Assert.True(zombie.transform.position.y < 7.5f);
        Assert.True(Play.Get<Slider>("WaveProgress").value > progress);
    }

    [Fact]
    public void TapToSmash_ScoresWithCombo_CountsKills_AndShowsAnAchievementOnce()
    {
        Play.Level(1);
        Play.Do("wait 4.5");
        // Click returns what was printed, so the sound line can be matched; any of the three
        // numbered smash clips passes.
        var output = Play.Click(Play.Walkers()[0]);
        Assert.Matches(new Regex(@"\[sound\] ZombieSmash[123]"), output);
        // The first kill gives 11 points at combo 1; the second takes the score to 23, a gain of
        // 12 at combo 2.
        Assert.Equal("Score: 11", Play.Text("Score"));
        Assert.True(Play.Shown("Combo"));
        Assert.Equal("1", Play.Text("ComboAmount"));
        Assert.True(Play.Shown("AchievementPanel"));
        // The first achievement shows with the first kill and is gone after 3.1 seconds; the
        // second kill must not raise it again.
        Assert.Equal(Configurations.Instance.achievements[0].title, Play.Text("AchievementTitle"));
        Play.Do("wait 3.1");
        Assert.False(Play.Shown("AchievementPanel"));

        Play.Click(Play.Walkers()[0]);
        Assert.Equal("Score: 23", Play.Text("Score"));
        Assert.Equal("2", Play.Text("ComboAmount"));
        Assert.False(Play.Shown("AchievementPanel"));
        Assert.Equal(2, PlayerPrefs.GetInt("ZOMBIES_KILLED_PURPLE"));
        // A click at 8,0 is taken as a miss, and that miss must drop the combo multiplier to 0.
        Play.Do("click 8 0");
        Assert.Equal(0, GameManager._instance.comboMultiplier);

        var girl = (GameObject)Engine.Asset("GirlZombie");
        // Every prefab argument is the girl zombie and every number is 1, so the new enemy is a
        // girl zombie whatever the spawner picks; smashing her must leave a Baby at her x.
        Play.Get<WaveSpawner>("Spawner").SpawnEnemy(girl, 1f, 1f, girl, girl, 1f, girl, 1f, girl, 1f, girl, 1f, girl, 1f);
        var spawned = Play.Walkers().Last();
        Assert.Equal("GirlZombie(Clone)", spawned.name);
        Assert.Contains("[sound] BabyBorn", Play.Click(spawned));
        var baby = Play.Walkers().Single(g => g.name == "Baby(Clone)");
        Assert.Equal(spawned.transform.position.x, baby.transform.position.x);
        Assert.Equal(1, PlayerPrefs.GetInt("GIRL_ZOMBIES_KILLED"));
    }

    [Fact]
    public void BigZombie_DiesOnlyWhenHeld_ThenScoresWithTheCombo()
    {
        Play.Level(1);
        // The zombie is spawned directly and given 0.1 seconds, so one click can be shown to leave
        // it standing.
        var big = Play.Spawn("BigZombie", 6f, 4f);
        Play.Do("wait 0.1");
        Play.Click(big);
        Assert.False(big.GetComponent<BigZombie>().smashed);
        var p = big.transform.position;
        // The invariant format keeps a dot as the decimal separator in any culture. Holding on the
        // zombie for 2.5 seconds kills it, for 51 points at combo 1.
        var output = Play.Do(System.FormattableString.Invariant($"hold {p.x} {p.y} 2.5"));
        Assert.True(big.GetComponent<BigZombie>().smashed);
        Assert.Equal("Death", big.GetComponent<Animator>().lastTrigger);
        Assert.Matches(new Regex(@"\[sound\] ZombieSmash[123]"), output);
        Assert.Equal("Score: 51", Play.Text("Score"));
        Assert.Equal("1", Play.Text("ComboAmount"));
        Assert.Equal(1, PlayerPrefs.GetInt("BIG_ZOMBIES_KILLED"));
        Play.Do("wait 1.1");
        Assert.True(big == null);
    }

    [Fact]
    public void SpecialEnemies_DogSurges_DiggerHides_TeleporterJumps_BoyFailsTheLevel()
    {
        Play.Level(1);
        var dog = Play.Spawn("Dog", 6f, 8f).GetComponent<Dog>();
        var teleporter = Play.Spawn("TeleportZombie", -3f, 8f);
        bool surged = false;
        var places = new System.Collections.Generic.HashSet<float>();
        // 270 steps of 0.03 seconds cover 8.1 seconds, recording whether the dog ever reached a
        // surge of 10 and every x the teleporter stood at.
        for (int i = 0; i < 270; i++)
        {
            Play.Do("wait 0.03");
            surged |= dog.speedSurge == 10f;
            places.Add(teleporter.transform.position.x);
        }
        Assert.True(surged);
        // Subset's first set is the superset, so each x seen must be exactly -3, 0 or 3; more than
        // one x proves that the teleporter jumped.
        Assert.Subset(new System.Collections.Generic.HashSet<float> { -3f, 0f, 3f }, places);
        Assert.True(places.Count > 1);

        var digger = Play.Spawn("DiggerZombie", -6f, 4f).GetComponent<Enemy>();
        Play.Do("wait 0.1");
        // Right after ZombieDig a click must miss; 1.6 seconds later the digger can be smashed.
        digger.ZombieDig();
        Play.Click(digger.gameObject);
        Assert.False(digger.smashed);
        Play.Do("wait 1.6");
        Play.Click(digger.gameObject);
        Assert.True(digger.smashed);
        Assert.Equal(1, PlayerPrefs.GetInt("DIGGER_ZOMBIES_KILLED"));

        Play.Level(2);
        var boy = Play.Spawn("Boy", 6f, 4f);
        Play.Do("wait 0.1");
        var output = Play.Click(boy);
        Assert.Contains("[sound] BoyHit", output);
        Assert.Contains("[vibrate]", output);
        Play.Do("wait 0.6");
        Assert.True(Play.Shown("FailedPanel"));
    }

    [Fact]
    public void Lives_EachEnemyAtTheEndCostsAHeart_NoneLeftFailsTheLevel_RetryStartsAgain()
    {
        // Steps of 0.1 seconds run until the first enemy reaches the end and costs a life; the
        // first heart is the one hidden.
        Play.Level(1);
        while (GameManager._instance.lives == 3) Play.Do("wait 0.1");
        Assert.Equal(2, GameManager._instance.lives);
        Assert.False(Play.Shown("Heart1"));
        Assert.True(Play.Shown("Heart2"));
        var output = Play.Do("wait 6");
        Assert.Contains("[vibrate]", output);
        Assert.Equal(0, GameManager._instance.lives);
        Assert.True(Play.Shown("FailedPanel"));
        Assert.Contains("[sound] GameOver", output);
        Assert.Contains("[ad] interstitial", output);

        var oldManager = GameManager._instance;
        // Retry reloads the scene. The old manager is destroyed, and the new singletons match the
        // scene's objects, with lives and score reset.
        Play.Do("tap Retry", "wait 0.1", "tap Continue");
        Assert.True(oldManager == null);
        Assert.Same(Play.Get<GameManager>("GameManager"), GameManager._instance);
        Assert.Same(Play.Get<TouchManager>("TouchManager"), TouchManager._instance);
        Assert.Equal(3, GameManager._instance.lives);
        Assert.Equal(0, GameManager._instance.scores);
        Assert.True(Play.Shown("Heart1"));
        Assert.False(Play.Shown("FailedPanel"));
    }

    [Fact]
    public void LevelCleared_SavesStarsScoreAndUnlock_CountsTheScoreUp_NextOpensTheNextLevel()
    {
        Play.Level(1);
        // Up to 100 rounds smash every walker and wait 0.5 seconds, stopping once the cleared
        // panel shows.
        for (int i = 0; i < 100 && !Play.Shown("ClearedPanel"); i++)
        {
            foreach (var zombie in Play.Walkers()) Play.Click(zombie);
            Play.Do("wait 0.5");
        }
        var output = Play.Do("wait 3");
        int score = GameManager._instance.scores;
        Assert.True(score > 70);
        Assert.Equal(score.ToString(), Play.Text("ClearedScore"));
        Assert.Equal(new[] { "StarFull", "StarFull", "StarFull" }, GameManager._instance.stars.Select(s => s.sprite.name));
        Assert.Contains("[sound] Star3", output);
        // Saved keys count levels from 0. Level 1's stars and score go under LEVEL_0, while
        // LEVEL_1_UNLOCKED opens level 2.
        Assert.True(PlayerPrefz.GetBool("LEVEL_1_UNLOCKED"));
        Assert.Equal(3, PlayerPrefs.GetInt("LEVEL_0_TOTALSTARS"));
        Assert.Equal(score, PlayerPrefs.GetInt("LEVEL_0_SCORES"));

        Play.Do("tap Next", "wait 0.1");
        Assert.True(Play.Shown("BoyIntro"));
        Assert.Equal("Level: 2", Play.Text("LevelText"));
        Play.Do("tap Continue", "tap Pause", "tap Menu", "wait 0.1", "tap Play", "tap Story");
        Assert.True(Play.Get<Button>("Level2").interactable);
        Assert.Equal("StarFull", Play.Get<LevelItem>("Level1").stars[2].sprite.name);
    }

    [Fact]
    public void Pause_FreezesTheRoad_ResumeContinues_MenuReturnsAndALevelStartsAgain()
    {
        Play.Level(1);
        Play.Do("wait 4", "tap Pause");
        Assert.True(Play.Shown("PausePanel"));
        var zombie = Play.Tagged("Enemy")[0];
        float y = zombie.transform.position.y;
        Play.Do("wait 2");
        // While the game is paused, the zombie's y must not change at all over two seconds.
        Assert.Equal(y, zombie.transform.position.y);
        Play.Do("tap Resume", "wait 0.5");
        Assert.False(Play.Shown("PausePanel"));
        Assert.True(zombie.transform.position.y < y);

        // Escape pauses as the button does and sets the time scale to 0; going to the menu
        // restores it to 1.
        Play.Do("key escape", "wait 0.1");
        Assert.True(Play.Shown("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        var output = Play.Do("tap Menu", "wait 0.1");
        Assert.Equal("MenuScene", Engine.SceneName);
        Assert.Contains("[sound] MenuTheme", output);
        Assert.Equal(1f, Time.timeScale);

        Play.Do("tap Play", "tap Story", "tap Level1", "wait 0.1", "tap Continue", "wait 4");
        Assert.Equal("GamePlayScene", Engine.SceneName);
        Assert.Same(Play.Get<GameManager>("GameManager"), GameManager._instance);
        Assert.NotEmpty(Play.Tagged("Enemy"));
    }
}
