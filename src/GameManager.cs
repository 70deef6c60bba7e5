/*
 * Coordinates one level through the static gm, set in Awake. Awake counts the objects tagged
 * "Enemy", and Update shows that count and toggles pause on Cancel. Pausing, losing and winning
 * all stop time with timeScale 0 and show a menu. Each EnemyDestroyed call lowers the count, and
 * the level is won when it reaches zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager gm;
    public ShipController ship;

    [Header("UI")]
    public GameObject pauseMenu;
    public GameObject gameOverMenu;
    public GameObject gameWonMenu;
    public Text enemyCounter;

    private int enemiesLeft;

    public enum GameState
    {
        Playing, 
        Paused,
        GameOver
    }
    public GameState gameState;

    void Awake()
    {
        gm = this;
        gameState = GameState.Playing;
        // timeScale is global and carries across scene loads, so without this reset a restart from
        // a paused or finished game would stay frozen.
        Time.timeScale = 1;

        pauseMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        // Enemies are counted once here, so enemies spawned later never join the count.
        enemiesLeft = GameObject.FindGameObjectsWithTag("Enemy").Length;
    }

    //Toggles and awaits input for Pause
    void Update()
    {
        enemyCounter.text = enemiesLeft.ToString();
        if (gameState != GameState.GameOver)
        {
            // Once the game is over, Cancel is ignored, so the pause menu cannot cover the
            // game-over or win menus.
            if (Input.GetButtonDown("Cancel"))
            {
                TogglePause();
            }
        }
    }

    public void OnGameOver()
    {
        Time.timeScale = 0;
        gameState = GameState.GameOver;
        gameOverMenu.SetActive(true);
    }

    //After crushing all your enemies
    public void OnGameWon()
    {
        Time.timeScale = 0;
        gameState = GameState.GameOver;
        gameWonMenu.SetActive(true);
    }

    //Updates the counter, and updates the victory status if all are destroyed
    public void EnemyDestroyed()
    {
        enemiesLeft--;
        // With three enemies, the third call brings the count to 0 and wins. The <= check also
        // wins on any extra calls past zero.
        if(enemiesLeft <= 0)
        {
            OnGameWon();
        }
    }


    public void TogglePause()
    {
        // In GameOver neither branch runs, so the toggle does nothing.
        if (gameState == GameState.Playing)
            Pause();
        else if (gameState == GameState.Paused)
            Unpause();
    }

    //Pauses
    public void Pause()
    {
        Time.timeScale = 0;
        gameState = GameState.Paused;
        pauseMenu.SetActive(true);
    }
    
    //Unpauses
    public void Unpause()
    {
        Time.timeScale = 1;
        gameState = GameState.Playing;
        pauseMenu.SetActive(false);
    }

    public void QuitToMenu()
    {
        // Scenes are loaded by build index: 0 is the menu and 1 is the level, the same level
        // RestartLevel loads.
        SceneManager.LoadScene(0);
    }

    //Reloads the main level
    public void RestartLevel()
    {
        SceneManager.LoadScene(1);
    }
}
