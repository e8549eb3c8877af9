/*
 * Quits the application when ExitGame is called; in the editor nothing happens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitClick : MonoBehaviour
{
    public void ExitGame()
    {
        Application.Quit();
    }
}
