/*
 * Drives enemy waves through a small state machine run from Update. Start picks the wave list by
 * game mode and sums its amounts for the progress slider. In Counting the countdown runs down,
 * then the SpawnWave coroutine (Spawning) creates the wave's enemies one at a time and switches to
 * Waiting. Update then polls for living enemies about once a second and calls WaveCompleted, which
 * returns to Counting with the next wave index. After the last wave, story mode goes to Completed
 * and Success reports the win once; endless mode wraps back to wave 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WaveSpawner : MonoBehaviour
{
    /// <summary>
    /// Update does its work in Counting and Waiting; Spawning marks a running SpawnWave coroutine,
    /// and Completed ends story mode for good.
    /// </summary>
    public enum SpawningState { Spawning, Waiting, Counting, Completed};
    public Wave[] waves;
    /// <summary>
    /// Sum of every wave's amount, used as the slider maximum; it starts at 0 and Start adds to it.
    /// </summary>
    public int totalEnemyCount = 0;
    /// <summary>
    /// Running count of enemies created across all waves; it never resets, so in endless mode it
    /// keeps growing while the slider is hidden.
    /// </summary>
    public int enemySpawned;
    /// <summary>
    /// Index into waves of the wave to spawn next; it stays in range because WaveCompleted either
    /// wraps to 0 or stops at the last index.
    /// </summary>
    public int nextWave = 0;
    public Slider enemyWave;

    public float timeBetweenWaves;
    /// <summary>
    /// Seconds left before the next wave starts; Update spawns once it reaches zero or below.
    /// </summary>
    public float waveCountdown;
    public float spawnAnotherWaveCountdown = 20f;
    public SpawningState state = SpawningState.Counting;

    public GameObject player;
    public Transform[] spawnPoints;
    public Transform selectedSpawnPoint;
    public int spawnPoint = 0;
    public float smallestDistance;
    public float timeToFindSpawnPointAgain;
    public float countdown;
    /// <summary>
    /// Throttle for EnemyIsAlive, so the tag searches run at most about once per second.
    /// </summary>
    public float enemysearchCountdown;
    public bool allWavesCompleted = false;
    /// <summary>
    /// Success sets this as its first step, so Update starts that coroutine only once.
    /// </summary>
    public bool successCalledOnce = false;

    void Start()
    {
        // Configurations.Instance must already exist and hold an entry for levelId, or this
        // throws.
        if (LevelManager.gameMode == LevelManager.GameModes.Story)
        {
            waves = Configurations.Instance.levelData[LevelManager.levelId].waves;
        }
        else
        {
            waves = Configurations.Instance.survivalWave;
        }

        // Example: wave amounts 5, 8 and 12 give totalEnemyCount 25, so the slider fills when the
        // 25th enemy spawns.
        for (int i = 0; i < waves.Length; i++)
        {
            totalEnemyCount = totalEnemyCount + waves[i].amount;
        }
        player = GameObject.FindGameObjectWithTag("Player");
        // The first wave waits a full timeBetweenWaves before spawning.
        waveCountdown = timeBetweenWaves;

        if (LevelManager.gameMode == LevelManager.GameModes.Story)
        {
            enemyWave.maxValue = totalEnemyCount;
            enemyWave.minValue = 0;
            enemyWave.value = enemySpawned;
        }
        else
        {
            // Endless mode has no fixed total, so the bar is hidden.
            enemyWave.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // StartCoroutine runs Success up to its first yield at once, and the flag is set before
        // that yield, so the next frame already sees it set.
        if (state == SpawningState.Completed && !successCalledOnce)
        {
            StartCoroutine(Success());
        }
        countdown -= Time.deltaTime;
        if (countdown <= 0)
        {
            countdown = timeToFindSpawnPointAgain;
        }

        // While enemies are alive, the early return also freezes waveCountdown. After
        // WaveCompleted the countdown has just been reset, so the code below only ticks it down.
        if (state == SpawningState.Waiting)
        {
            if (!EnemyIsAlive())
            {
                WaveCompleted();
            }
            else
            {
                return;
            }
        }

        if (waveCountdown <= 0)
        {
            // The state guard stops a second SpawnWave from starting while one runs, because
            // waveCountdown stays at or below zero until WaveCompleted resets it.
            if (state != SpawningState.Spawning && state != SpawningState.Completed)
            {
                StartCoroutine(SpawnWave(waves[nextWave]));
            }
        }
        else
        {
            waveCountdown -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Scans every spawn point and keeps the one closest to the player in 2D, storing both its
    /// index and its transform. On a tie the lower index wins. It needs at least one spawn point
    /// and a found player.
    /// </summary>
    public void FindNearestSpawnPoint()
    {
        smallestDistance = Vector2.Distance(player.transform.position, spawnPoints[0].position);
        spawnPoint = 0;
        selectedSpawnPoint = spawnPoints[0];
        for (int i = 1; i < spawnPoints.Length; i++)
        {
            float distance = Vector2.Distance(player.transform.position, spawnPoints[i].position);
            if (distance < smallestDistance)
            {
                smallestDistance = distance;
                spawnPoint = i;
                selectedSpawnPoint = spawnPoints[i];
            }
        }
    }

    /// <summary>
    /// Between searches this answers true, so a wave counts as cleared only on a frame where the
    /// one-second throttle has run out and no object tagged Enemy, BigZombie or Dog exists.
    /// Example: with enemysearchCountdown at 0.3 and 60 fps, about 18 frames pass before the next
    /// search.
    /// </summary>
    bool EnemyIsAlive()
    {
        enemysearchCountdown -= Time.deltaTime;
        if(enemysearchCountdown <= 0)
        {
            enemysearchCountdown = 1f;
            if (GameObject.FindGameObjectWithTag("Enemy") == null && GameObject.FindGameObjectWithTag("BigZombie") == null && GameObject.FindGameObjectWithTag("Dog") == null && GameObject.FindGameObjectWithTag("Dog") == null)
            {
                // When the last wave is cleared in story mode, this also marks Completed here,
                // ahead of WaveCompleted.
                if(nextWave + 1 >= waves.Length)
                {
                    if (LevelManager.gameMode == LevelManager.GameModes.Story)
                    {
                        state = SpawningState.Completed;
                    }
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Spawns amount enemies with a pause of 1 / rateToSpawn seconds after each one. Example:
    /// rateToSpawn 2 and amount 10 give ten enemies half a second apart, about 5 seconds in all.
    /// State becomes Waiting only when the loop ends, so clearing checks never start mid-wave.
    /// </summary>
    IEnumerator SpawnWave(Wave _wave)
    {
        Debug.Log("Spawning Wave: " + _wave.name);
        state = SpawningState.Spawning;

        for (int i = 0; i < _wave.amount; i++)
        {
            SpawnEnemy(_wave.enemy, _wave.boySpeed, _wave.enemySpeed, _wave.boy, _wave.enemy2, _wave.enemy2Speed, _wave.bigZombie, _wave.bigZombieSpeed, _wave.tpZombie, _wave.tpZombieSpeed, _wave.girlZombie, _wave.girlZombieSpeed, _wave.dog, _wave.dogSpeed);
            yield return new WaitForSeconds(1f / _wave.rateToSpawn);
        }
        state = SpawningState.Waiting;
        yield break;
    }
    public void WaveCompleted()
    {
        Debug.Log("Wave Completed");
        // Order matters: Counting and the countdown reset come first, then a final story wave
        // overrides the state with Completed.
        state = SpawningState.Counting;
        waveCountdown = timeBetweenWaves;

        if (nextWave + 1 >= waves.Length)
        {
            if (LevelManager.gameMode == LevelManager.GameModes.Story)
            {
                state = SpawningState.Completed;
            }
            else
            {
                // Endless mode loops: after the last wave, the index goes back to 0.
                nextWave = 0;
            }
        }
        else
        {
            nextWave++;
        }
    }

    /// <summary>
    /// Each call makes exactly one enemy at a random spawn point, not the nearest one, and sets its
    /// moveSpeed on the matching component, which each prefab must carry. One of seven branches is
    /// picked with equal odds. Most branches swap the basic enemy for a special type only when the
    /// level or mode has unlocked it and a second roll passes; otherwise the basic enemy spawns.
    /// </summary>
    public void SpawnEnemy(GameObject _enemy, float boySpeed, float enemySpeed, GameObject _boy, GameObject _enemy2, float enemy2Speed, GameObject bigZombie, float bigZombieSpeed, GameObject tpZombie, float tpZombieSpeed, GameObject girlZombie, float girlZombieSpeed, GameObject dog, float dogSpeed)
    {
        enemySpawned++;
        enemyWave.value = enemySpawned;
        // Integer Random.Range excludes the upper bound, so rand is 0 to 6.
        int rand = Random.Range(0, 7);
        switch (rand)
        {
            case 2:
                // Values 61 to 99 pass, a 39% chance. In story mode from levelId 4 on, this branch
                // makes enemy2 about 1/7 × 39% ≈ 5.6% of spawns.
                bool isEnemy2 = Random.Range(0, 100) > 60;

                if (LevelManager.levelId + 1 >= 5 || LevelManager.gameMode != LevelManager.GameModes.Story)
                {
                    if (isEnemy2)
                    {
                        GameObject enemy = Instantiate(_enemy2, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                        enemy.GetComponent<Enemy>().moveSpeed = enemy2Speed;
                    }
                    else
                    {
                        GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                        enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                    }
                }
                else
                {
                    GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                    enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                }

                break;
            case 0:
                bool isBigZombie = Random.Range(0, 100) > 60;
                // Big zombies appear in story mode from levelId 9 on, or in Survival mode, with
                // the 39% roll.
                if (LevelManager.levelId + 1 >= 10 || LevelManager.gameMode == LevelManager.GameModes.Survival)
                {
                    if (isBigZombie)
                    {
                        GameObject enemy = Instantiate(bigZombie, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                        enemy.GetComponent<BigZombie>().moveSpeed = bigZombieSpeed;
                    }
                    else
                    {
                        GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                        enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                    }
                }
                else
                {
                    GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                    enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                }
                break;
            case 5:
                bool isGirlZombie = Random.Range(0, 100) > 60;
                // girlZombie unlocks in story mode from levelId 12, with the 39% roll.
                if (LevelManager.levelId + 1 >= 13 || LevelManager.gameMode != LevelManager.GameModes.Story)
                {
                    if (isGirlZombie)
                    {
                        GameObject enemy = Instantiate(girlZombie, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                        enemy.GetComponent<Enemy>().moveSpeed = girlZombieSpeed;
                    }
                    else
                    {
                        GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                        enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                    }
                }
                else
                {
                    GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                    enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                }
                break;
            case 6:
                // This roll passes for 31 to 99, a 69% chance, so dogs are more common than the
                // 39% types; they unlock from levelId 2.
                bool isDog = Random.Range(0, 100) > 30;
                if (LevelManager.levelId + 1 >= 3 || LevelManager.gameMode != LevelManager.GameModes.Story)
                {
                    if (isDog)
                    {
                        GameObject enemy = Instantiate(dog, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                        enemy.GetComponent<Dog>().moveSpeed = dogSpeed;
                    }
                    else
                    {
                        GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                        enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                    }
                }
                else
                {
                    GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                    enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                }
                break;
            case 1:
                bool isTpZombie = Random.Range(0, 100) > 30;
                // tpZombie uses the same 69% roll, unlocks from levelId 7, and is driven through
                // the Enemy component.
                if (LevelManager.levelId + 1 >= 8 || LevelManager.gameMode != LevelManager.GameModes.Story)
                {
                    if (isTpZombie)
                    {
                        GameObject enemy = Instantiate(tpZombie, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                        enemy.GetComponent<Enemy>().moveSpeed = tpZombieSpeed;
                    }
                    else
                    {
                        GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                        enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                    }
                }
                else
                {
                    GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                    enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                }
                break;
            case 3:
                // Branch 3 always spawns the basic enemy, with no unlock check and no roll.
                GameObject enemy3 = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                enemy3.GetComponent<Enemy>().moveSpeed = enemySpeed;
                break;
            case 4:
                // Boys depend only on levelId + 1 being at least 2, with no second roll.
                if (LevelManager.levelId + 1 >= 2)
                {
                    GameObject boy = Instantiate(_boy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                    boy.GetComponent<Boy>().moveSpeed = boySpeed;

                }
                else
                {
                    GameObject enemy = Instantiate(_enemy, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
                    enemy.GetComponent<Enemy>().moveSpeed = enemySpeed;
                }
                break;
        }
    }

    /// <summary>
    /// Waits 1.5 seconds after the last wave is cleared before telling GameManager the level
    /// succeeded.
    /// </summary>
    IEnumerator Success()
    {
        successCalledOnce = true;
        yield return new WaitForSeconds(1.5f);
        GameManager._instance.gameState = GameManager.GameState.Success;
    }
}

/// <summary>
/// One wave's settings: the prefab and move speed for each enemy type SpawnEnemy can pick, how many
/// enemies to make, and how many per second.
/// </summary>
[System.Serializable]
public struct Wave
{
    public string name;
    public GameObject enemy;
    public float enemySpeed;
    public GameObject enemy2;
    public float enemy2Speed;
    public GameObject bigZombie;
    public float bigZombieSpeed;
    public GameObject tpZombie;
    public float tpZombieSpeed;
    public GameObject girlZombie;
    public float girlZombieSpeed;
    public GameObject boy;
    public float boySpeed;
    public GameObject dog;
    public float dogSpeed;
    /// <summary>
    /// Number of SpawnEnemy calls for this wave; Start also sums it for the progress bar.
    /// </summary>
    public int amount;
    /// <summary>
    /// Enemies per second. SpawnWave waits 1 / rateToSpawn seconds between spawns, so this must be
    /// positive.
    /// </summary>
    public float rateToSpawn;
}
