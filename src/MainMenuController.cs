using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {

    //Loads from main menu to editor scene.
    public void LoadLevel()
    {
        // Build index 1 is the same level GameManager restarts.
        SceneManager.LoadScene(1);
    }

    //Asks the system to quit the game as of build 1.0
    public void Quit()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
