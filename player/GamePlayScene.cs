/*
 * GamePlayScene and the prefabs its data file and scripts name, as the editor holds them
 * (shared/DESIGN.md section 5). The road runs from the spawn points at y 8 down to EndLine at
 * y -8; turrets stand below it and fire up the three spawn columns.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The x positions of the three lanes. The spawn points (y 8), the teleport zombie's points and
    /// the turrets (y -10) all use them. Turrets picks the lane by index: 0 is Normal, 1 Electric
    /// and 2 Canon.
    /// </summary>
    static readonly float[] Columns = { -3f, 0f, 3f };

    /// <summary>
    /// Adds a 2D box collider of the given width and height and returns it. Player.Show lists each
    /// shown object that has an enabled box, with its position.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    #region Prefabs
    /// <summary>
    /// Makes a root object, tags it and registers it under its name. That name is the lookup key:
    /// Turrets later fetches ammo with Engine.Asset(type + "Ammo"), so a registered name must match
    /// what a caller builds.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged", bool active = true)
    {
        var go = Obj(name, null, active);
        go.tag = tag;
        Engine.RegisterAsset(name, go);
        return go;
    }

    static GameObject Drop(string name, DropItem.DropItemType type)
    {
        // Each drop kind gets the same 5 brains and 10 time given; only the DropItemType sets one
        // apart.
        var go = Prefab(name);
        go.AddComponent<Animator>();
        var drop = go.AddComponent<DropItem>();
        drop.itemType = type;
        drop.brainsGiven = 5;
        drop.timeGiven = 10f;
        return go;
    }

    static GameObject Ammo(string name, TurretAmmo.TurretAmmoType type)
    {
        var go = Prefab(name);
        // Every ammo prefab has a 0.5 by 1 box and speed 15; only its ammo type and name differ.
        Box(go, 0.5f, 1f);
        var ammo = go.AddComponent<TurretAmmo>();
        ammo.ammoType = type;
        ammo.speed = 15f;
        return go;
    }

    /// <summary>The parts every walker shares: collider, animator and falling off the road's end.</summary>
    static GameObject Walker(string name, string tag, float size = 1f, bool active = true)
    {
        var go = Prefab(name, tag, active);
        Box(go, size, size);
        go.AddComponent<Animator>();
        // The destroy distance of -12 lies below EndLine at y -8 and the Player object at y -9.
        go.AddComponent<DestroyZombies>().distanceToDestroyAfter = -12f;
        return go;
    }

    /// <summary>
    /// Wires an Enemy onto a walker tagged "Enemy" with move speed 1.5. Indices 0 to 3 of drops
    /// fill the brain, time, life and turret fields, so drops must hold at least four prefabs in
    /// that order.
    /// </summary>
    static Enemy Zombie(string name, Enemy.ZombieType type, int score, GameObject[] drops, bool active = true)
    {
        var go = Walker(name, "Enemy", 1f, active);
        var enemy = go.AddComponent<Enemy>();
        enemy.zombie = type;
        enemy.animator = go.GetComponent<Animator>();
        // Player.Boot sets Player.Mixer before it calls Engine.Build with RegisterPrefabs, so this
        // reads the one mixer and not null.
        enemy.audioMixer = Player.Mixer;
        enemy.scoresGiveOnKill = score;
        enemy.moveSpeed = 1.5f;
        enemy.dropItemBrain = drops[0];
        enemy.dropItemTime = drops[1];
        enemy.dropItemLife = drops[2];
        enemy.dropItemTurret = drops[3];
        return enemy;
    }

    /// <summary>
    /// Player.Boot calls this only while Mixer is still null, so the prefabs are made once per run.
    /// The drops come first because every walker keeps references to them.
    /// </summary>
    public static void RegisterPrefabs()
    {
        var turretDrop = Prefab("TurretDrop");
        Box(turretDrop, 1f, 1f);
        // The Animator is added and handed to the collectible in the same statement.
        turretDrop.AddComponent<TurretCollectible>().anim = turretDrop.AddComponent<Animator>();
        // Zombie and the big zombie, dog and boy wiring below rely on this order: 0 brain, 1 time,
        // 2 life, 3 turret.
        var drops = new[]
        {
            Drop("BrainDrop", DropItem.DropItemType.Brain), Drop("TimeDrop", DropItem.DropItemType.TimeClock),
            Drop("LifeDrop", DropItem.DropItemType.Life), turretDrop,
        };
        // The names are each turret type plus "Ammo", which Turrets builds from Turret.TurretType,
        // so they must stay in step with that enum.
        Ammo("NormalAmmo", TurretAmmo.TurretAmmoType.Normal);
        Ammo("ElectricAmmo", TurretAmmo.TurretAmmoType.Electric);
        Ammo("CanonAmmo", TurretAmmo.TurretAmmoType.Normal);

        Zombie("Zombie", Enemy.ZombieType.Normal, 10, drops);
        Zombie("DiggerZombie", Enemy.ZombieType.Digger, 15, drops);
        // ToArray gives the teleporter its own copy of the lane positions, so a change to
        // teleportPoints leaves Columns as it is.
        Zombie("TeleportZombie", Enemy.ZombieType.Teleporter, 20, drops).teleportPoints = Columns.ToArray();
        // The baby is registered inactive and its speed is raised from 1.5 to 2. It is then kept
        // as the girl zombie's babyPrefab.
        var baby = Zombie("Baby", Enemy.ZombieType.Baby, 5, drops, false);
        baby.moveSpeed = 2f;
        Zombie("GirlZombie", Enemy.ZombieType.WomenZombie, 20, drops).babyPrefab = baby.gameObject;

        // The big zombie, dog and boy use Walker but not Zombie, so their fields are set one by
        // one here. The big zombie's collider is 1.5 square instead of 1.
        var big = Walker("BigZombie", "BigZombie", 1.5f).AddComponent<BigZombie>();
        big.animator = big.GetComponent<Animator>();
        big.audioMixer = Player.Mixer;
        big.scoresGiveOnKill = 50;
        big.timeToKillZombie = 2f;
        big.dropItemBrain = drops[0];
        big.dropItemTime = drops[1];
        big.dropItemLife = drops[2];
        big.dropItemTurret = drops[3];

        var dog = Walker("Dog", "Dog").AddComponent<Dog>();
        dog.animator = dog.GetComponent<Animator>();
        dog.audioMixer = Player.Mixer;
        dog.scoresGiveOnKill = 15;
        dog.dropItemBrain = drops[0];
        dog.dropItemTime = drops[1];
        dog.dropItemLife = drops[2];
        dog.dropItemTurret = drops[3];

        // The boy gets only its animator and mixer: no score and no drop prefabs.
        var boy = Walker("Boy", "Boy").AddComponent<Boy>();
        boy.animator = boy.GetComponent<Animator>();
        boy.audioMixer = Player.Mixer;
    }
    #endregion

    public static void GamePlayScene()
    {
        Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        // The Player object sits at y -9, just below EndLine at y -8.
        Obj("Player", null, true, 0f, -9f).tag = "Player";

        var managerObject = Obj("GameManager");
        var game = managerObject.AddComponent<GameManager>();
        game.interAds = managerObject.AddComponent<InterstitialAds>();
        game.interAds.androidAd = new InterstitialAds.AdInfo { appId = "app-id", bannerId = "banner-id", interstitialId = "interstitial-id" };
        game.timeTrialTime = 60f;
        game.lives = 3;
        game.starSprites = new[] { new Sprite("StarEmpty"), new Sprite("StarFull") };
        // click is passed first to every Btn below, and listeners run in the order they are added,
        // so the click sound plays before each button's own action.
        Action click = game.ClickSound;

        var hud = Obj("HUD");
        game.levelText = Label("LevelText", hud);
        game.levelTextGameObject = game.levelText.gameObject;
        game.timeTrialRemTimeTxt = Label("TimeLeft", hud);
        game.timeTrialGameObject = game.timeTrialRemTimeTxt.gameObject;
        game.healthGameObject = Obj("Hearts", hud);
        var hearts = Enumerable.Range(1, 3).Select(i => Picture("Heart" + i, game.healthGameObject, "Heart").gameObject).ToArray();

        var pausePanel = Obj("PausePanel", null, false);
        var failedPanel = Obj("FailedPanel", null, false);
        var clearedPanel = Obj("ClearedPanel", null, false);
        var highScorePanel = Obj("HighScorePanel", null, false);
        // All four panels start hidden. This array order is the order GameManager receives them
        // in.
        game.screens = new[] { pausePanel, failedPanel, clearedPanel, highScorePanel };
        Btn("Pause", hud, click, () => game.PauseGame(0));

        // Each intro is a hidden root image whose sprite has its own name, with a Continue button
        // that passes that same display to DisplayImageDisplay. The lambda captures the Select
        // parameter, so each button gets its own display. ToArray builds all seven at once, and
        // the indices below follow the names' order.
        var intros = new[] { "ZombieIntro", "BoyIntro", "DiggerIntro", "BigZombieIntro", "TeleportIntro", "GirlIntro", "DogIntro" }.Select(name =>
        {
            var display = Picture(name, null, name, false).gameObject;
            Btn("Continue", display, click, () => game.DisplayImageDisplay(display));
            return display;
        }).ToArray();
        game.zombieDisplay = intros[0];
        game.boyDisplay = intros[1];
        game.diggerImageDisplay = intros[2];
        game.bigZombieDisplay = intros[3];
        game.teleportZombieDisplay = intros[4];
        game.girlZombieDisplay = intros[5];
        game.dogDisplay = intros[6];

        var spawner = Obj("Spawner").AddComponent<WaveSpawner>();
        game.waveSpawner = spawner;
        spawner.enemyWave = Obj("WaveProgress", hud).AddComponent<Slider>();
        // Three children, all named SpawnPoint, sit at y 8 in the three lanes. Player.Find returns
        // only the first, at x -3.
        spawner.spawnPoints = Columns.Select(x => Obj("SpawnPoint", spawner.gameObject, true, x, 8f).transform).ToArray();
        spawner.timeBetweenWaves = 3f;
        spawner.timeToFindSpawnPointAgain = 1f;

        var touch = Obj("TouchManager").AddComponent<TouchManager>();
        // The score label starts as "Score: 0". The combo object starts hidden, with its amount
        // label inside it.
        touch.scoreText = Label("Score", hud, "Score: 0");
        touch.combo = Obj("Combo", hud, false);
        touch.comboAmountTxt = Label("ComboAmount", touch.combo);

        var endLine = Obj("EndLine", null, true, 0f, -8f);
        // At 20 by 1, the line spans x -10 to 10 and y -8.5 to -7.5, across all three lanes.
        Box(endLine, 20f, 1f);
        endLine.AddComponent<EndTrigger>().livesHearts = hearts;

        var achievements = Obj("AchievementManager").AddComponent<AchievementManager>();
        achievements.achievementUnlockPanel = Obj("AchievementPanel", hud, false);
        achievements.achievementTitle = Label("AchievementTitle", achievements.achievementUnlockPanel);
        achievements.achievementDescription = Label("AchievementDescription", achievements.achievementUnlockPanel);

        // The attack manager is made here and kept, because the video reward gets it as
        // specialAttackManager at the end of this method.
        var attacks = SpecialAttacks(touch, click);
        Turrets(hud, click);

        var pause = Obj("PauseSettings").AddComponent<PauseSetting>();
        pause.audioMixer = Player.Mixer;
        Btn("Resume", pausePanel, click, () => game.ResumeGame(0));
        // Retry and Menu buttons share their names across several panels. Player.Tap takes the
        // last shown one, and the panels start hidden, so it finds the button on whichever panel
        // is shown.
        Btn("Retry", pausePanel, click, game.RetryLevel);
        Btn("Menu", pausePanel, click, game.LoadMenu);
        // Each field holds a button object: the "On" button's click calls the Off method, and the
        // "Off" button's click calls the On method.
        pause.musicButtonOn = Btn("MusicOn", pausePanel, click, pause.MusicOff).gameObject;
        pause.musicButtonOff = Btn("MusicOff", pausePanel, click, pause.MusicOn).gameObject;
        pause.soundButtonOn = Btn("SoundOn", pausePanel, click, pause.SoundOff).gameObject;
        pause.soundButtonOff = Btn("SoundOff", pausePanel, click, pause.SoundOn).gameObject;
        pause.vibButtonOn = Btn("VibrationOn", pausePanel, click, pause.VibrationOff).gameObject;
        pause.vibButtonOff = Btn("VibrationOff", pausePanel, click, pause.VibrationOn).gameObject;

        Btn("Retry", failedPanel, click, game.RetryLevel);
        Btn("Menu", failedPanel, click, game.LoadMenu);

        var cleared = clearedPanel.AddComponent<LevelClearedPanelUI>();
        cleared.scoreCounterText = Label("ClearedScore", clearedPanel);
        // Star1 to Star3 start as StarEmpty. starSprites holds StarEmpty at 0 and StarFull at 1.
        game.stars = Enumerable.Range(1, 3).Select(i => Picture("Star" + i, clearedPanel, "StarEmpty")).ToArray();
        Btn("Next", clearedPanel, click, game.NextLevel);
        Btn("Retry", clearedPanel, click, game.RetryLevel);
        Btn("Menu", clearedPanel, click, game.LoadMenu);

        game.highScorePanelScoreTXT = Label("HighScoreScore", highScorePanel);
        game.highScorePanelHighScoreTxt = Label("HighScoreBest", highScorePanel);
        game.highScorePanelBonusTXT = Label("HighScoreBonus", highScorePanel);
        Btn("Retry", highScorePanel, click, game.RetryLevel);
        Btn("Menu", highScorePanel, click, game.LoadMenu);

        var rewardObject = Obj("VideoReward");
        var reward = rewardObject.AddComponent<PowerupVideoReward>();
        reward.cooldownTimer = rewardObject.AddComponent<CooldownTimeManager>();
        // Two cooldown timers exist in the game, and saveLocation tells them apart:
        // VIDEO_REWARD_TIME here, SPIN_WHEEL_TIME for the menu's spin wheel.
        reward.cooldownTimer.saveLocation = "VIDEO_REWARD_TIME";
        reward.maxNewAdGetTime = 300f;
        reward.adScreen = Obj("AdScreen", hud, false);
        reward.rewardPanel = Obj("RewardPanel", hud, false);
        reward.meatAmountTxt = Label("RewardMeatCount", reward.rewardPanel);
        Btn("CloseReward", reward.rewardPanel, click, reward.CloseAdReward);
        reward.videoRewardButton = Btn("FreeMeat", hud, click, reward.ShowAd).gameObject;
        reward.specialAttackManager = attacks;
    }

    /// <summary>
    /// Creates the hidden thunder and explosion objects and three root buttons. Each button has its
    /// count label as a child. The manager is returned for the video reward to use.
    /// </summary>
    static SpecialAttackManager SpecialAttacks(TouchManager touch, Action click)
    {
        var attacks = Obj("SpecialAttackManager").AddComponent<SpecialAttackManager>();
        attacks.touchManager = touch;
        attacks.thunderAttack = Obj("Thunder", null, false, 0f, 1f);
        attacks.thunderAttack.tag = "Thunder";
        // A 12 by 14 box at (0, 1) reaches x -6 to 6 and y -6 to 8, covering all three lanes from
        // the spawn line down to y -6.
        Box(attacks.thunderAttack, 12f, 14f);
        attacks.explosion = Obj("Explosion", null, false, 0f, 0f);
        // These buttons have no parent, so hiding the HUD leaves them shown.
        attacks.foodAttackButton = Btn("Meat", null, click, attacks.FoodAttack);
        attacks.foodAttackAmountTxt = Label("MeatCount", attacks.foodAttackButton.gameObject);
        attacks.explosionAttackButton = Btn("Bomb", null, click, attacks.ExplosionAttack);
        attacks.explosionAttackAmountTxt = Label("BombCount", attacks.explosionAttackButton.gameObject);
        attacks.thunderAttackButton = Btn("Lightning", null, click, attacks.StartElectricAttack);
        attacks.thunderAttackAmountTxt = Label("LightningCount", attacks.thunderAttackButton.gameObject);
        return attacks;
    }

    static void Turrets(GameObject hud, Action click)
    {
        var manager = Obj("TurretManager").AddComponent<TurretManager>();
        // Select's index i picks the lane from Columns: Normal at -3, Electric at 0, Canon at 3.
        // Every name is built from the enum; Normal, for example, gives NormalTurret, NormalAmmo,
        // NormalCooldown, NormalSpawnPoint and NormalLauncher.
        var turrets = new[] { Turret.TurretType.Normal, Turret.TurretType.Electric, Turret.TurretType.Canon }.Select((type, i) =>
        {
            var go = Obj(type + "Turret", null, true, Columns[i], -10f);
            var turret = go.AddComponent<Turret>();
            turret.turretType = type;
            turret.anim = go.AddComponent<Animator>();
            // The cast needs the asset from RegisterPrefabs. Player.Boot runs Engine.Build before
            // it loads any scene, so the asset is already there.
            turret.turretAmmoPrefab = (GameObject)Engine.Asset(type + "Ammo");
            turret.fireRate = 0.25f;
            turret.shootTime = 5f;
            turret.fireOn = true;
            turret.cooldownImage = Picture(type + "Cooldown", hud, "Cooldown");
            // The spawn point (y -6.5) and the launcher (y -9.5) are children of the turret at y
            // -10. Both are placed at world positions in the turret's lane.
            turret.spawnPoint = Obj(type + "SpawnPoint", go, true, Columns[i], -6.5f).transform;
            turret.turretLauncher = Obj(type + "Launcher", go, true, Columns[i], -9.5f).transform;
            return turret;
        }).ToArray();
        manager.normalTurret = turrets[0];
        manager.electricTurret = turrets[1];
        manager.canonTurret = turrets[2];
        // Each Start button carries its count label as a child and calls the matching StartXTurret
        // method.
        manager.normalTurretAmtTxt = Label("NormalCount", Btn("StartNormal", hud, click, manager.StartNormalTurret).gameObject);
        manager.electricTurretAmtTxt = Label("ElectricCount", Btn("StartElectric", hud, click, manager.StartElectricTurret).gameObject);
        manager.canonTurretAmtTxt = Label("CanonCount", Btn("StartCanon", hud, click, manager.StartCanonTurret).gameObject);
    }
}
