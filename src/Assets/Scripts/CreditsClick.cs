/*
 * Loads the scene named "Credits" when ShowCredits is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsClick : MonoBehaviour
{
    public void ShowCredits()
    {
        SceneManager.LoadScene("Credits");
    }
}
