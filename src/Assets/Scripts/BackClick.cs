/*
 * Loads the scene named "Menu" when BackToMenu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackClick : MonoBehaviour
{
    public void BackToMenu()
    {
        SceneManager.LoadScene("Menu");
    }
}
