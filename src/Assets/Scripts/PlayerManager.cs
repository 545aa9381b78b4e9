/*
 * Runs the level flow as a singleton on the same object as GameManager. LevelCtrl sizes and builds
 * each map from Level. Update counts time down once per second and refreshes the UI. The player is
 * created once and reused across levels.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public GameObject Player;

    public int enemyCount;

    GameManager gameManager;

    public static PlayerManager Instance;

    int Level = 0;

    GameObject player = null;
    Player playerScript = null;

    public int time;

    float timer = 0;
    public AudioClip BoomAudio;
    AudioSource audio;

    private void Awake()
    {
        Instance = this;
        gameManager = GetComponent<GameManager>();
        audio = GetComponent<AudioSource>();
    }

    private void Start()
    {

        Time.timeScale = 1;
        LevelCtrl();
    }
    private void Update()
    {
        // Game over is shown every frame once time reaches zero; N skips to the next level.
        if (time <= 0)
        {
            UICtrl.Instance.showUIover();
        }
        addtime();
        UICtrl.Instance.showUItext(playerScript.Hp, Level, time, enemyCount);
        if (Input.GetKeyDown(KeyCode.N))
        {
            LevelCtrl();
        }
    }

    void addtime()
    {
        if (timer >= 1)
        {
            time--;
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }
    }

    public void nextLevel()
    {
        if (enemyCount <= 0)
        {
            LevelCtrl();
        }
    }

    private void LevelCtrl()
    {
        // Level 0 gives 120 s, a 6 × 2 map and 1 enemy; Level 3 gives 300 s, 8 × 4 and (int)4.5 =
        // 4 enemies. Sizes cap at 14 and enemies at 15.
        time = Level * 60 + 120;
        int x = 6 + (2 * (Level / 3));
        int y = 2 + (2 * (Level / 3));
        enemyCount = (int)(Level * 1.5f) + 1;
        if (x > 14)
        {
            x = 14;
        }
        if (y > 14)
        {
            y = 14;
        }
        if (enemyCount > 15)
        {
            enemyCount = 15;
        }
        // Wall count is passed as x × y, which CreatMap caps against the free cells.
        gameManager.CreatMap(x, y, x * y, enemyCount);
        if (player == null)
        {
            player = GameObject.Instantiate(Player);
            playerScript = player.GetComponent<Player>();
            playerScript.Init(1, 3, 2.0f);
        }

        playerScript.Recycle();
        foreach (var item in GameObject.FindGameObjectsWithTag("BombEffect"))
        {
            Objectpool.Instance.Add(ObjectType.BombEffect, item);
        }

        player.transform.position = gameManager.GetPosition();
        Camera.main.GetComponent<Camerafollow>().init(player.transform, x ,y);
        // Incremented after building, so the UI shows levels counting from 1.
        Level++;
        UICtrl.Instance.showLevel(Level);
    }
    public bool isSuperwallpos(Vector2 pos)
    {
        return gameManager.isSuperWall(pos);
    }

    public void playBoom()
    {
        audio.clip = BoomAudio;
        audio.Play();
    }
}
