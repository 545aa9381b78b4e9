/*
 * Drives the HUD texts, the game-over panel and the level banner. showLevel and showUIover freeze
 * the game by setting timeScale to 0. After showLevel, Update counts one second of unscaled time
 * and then resumes normal speed. The buttons reload scene 1 or go to scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UICtrl : MonoBehaviour
{
    public Text Hp;
    public Text Level;
    public Text Times;
    public Text Enemy;

    public GameObject gameover;

    public Animator levelAnim;

    public static UICtrl Instance;

    bool isPlayAnim;

    float timer;


    private void Awake()
    {
        Instance = this;
    }

    public void showUItext(int hp, int level, int time, int enemy)
    {
        Hp.text = "HP：" + hp.ToString();
        Level.text = "Level：" + level.ToString();
        Times.text = "Time：" + time.ToString();
        Enemy.text = "Enemy：" + enemy.ToString();
    }


    public void showUIover()
    {
        // The game stays frozen until timeScale is set back to a nonzero value.
        Time.timeScale = 0;
        gameover.SetActive(true);
    }

    public void showLevel(int levelcount)
    {
        Time.timeScale = 0;
        // The banner text lives in a child object named "Text" under the animator.
        levelAnim.transform.Find("Text").GetComponent<Text>().text ="Level "+ levelcount.ToString();
        // Normalized time 0 restarts the "level" state from its start even if it is already
        // playing.
        levelAnim.Play("level", 0, 0);
        isPlayAnim = true;
    }

    public void OnClikAgain()
    {
        SceneManager.LoadScene(1);
    }
    public void OnClickHome()
    {
        SceneManager.LoadScene(0);
    }

    private void Update()
    {
        if (isPlayAnim)
        {

            // Unscaled time is needed here because deltaTime is 0 while timeScale is 0.
            timer += Time.unscaledDeltaTime;
            if (timer >= 1.0f)
            {
                Time.timeScale = 1;
                timer = 0;
                isPlayAnim = false;
            }
        }
    }

}
