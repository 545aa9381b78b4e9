/*
 * Home menu buttons: Play loads scene index 1, and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class home : MonoBehaviour
{
    public void OnClickPlay()
    {
        SceneManager.LoadScene(1);
    }

    public void OnClickQuit()
    {
        Application.Quit();
    }
}
