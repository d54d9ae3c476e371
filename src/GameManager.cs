/*
 * Runs one gameplay scene: it shows the level whose index is stored in the "Level" PlayerPrefs key
 * and then watches player health and the enemy registry every frame. Empty enemies mean level
 * complete and zero health means game over, and both go through the Dialog coroutine. The button
 * handlers spend the static FuelScript.Fuel to restart or advance and open a refill dialog when it
 * is empty. The "LevelLock" key records the highest unlocked level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Image HealthBar;
    public GameObject PauseDialog;
    public GameObject GODialog;
    public GameObject LCDialog;
    public GameObject GamePlay;
    public GameObject MissionDetails;
    public GameObject RefillDialog;
    public NPCRegistry Enemies;
    public bool GO;
    public bool LC;
    public bool Paused;
    public Transform[] InstPoints;
    public GameObject[] Levels;
    public Text Instructions;
    public FPSPlayer PlayerHealth;
    private MapMarker[] EnemyMarkers;

    // Start is called before the first frame update
    void Start()
    {
        // Resets the time scale, since a pause or game over before the scene load may have left it
        // at 0.
        Time.timeScale = 1;
        PlayerHealth = FindObjectOfType<FPSPlayer>();
        Debug.Log("LevelUnlocked " + PlayerPrefs.GetInt("LevelLock"));
        // Walks InstPoints, so Levels needs at least as many entries; only the matching index is
        // shown and the player is moved to that level's point.
        for (int i = 0; i < InstPoints.Length; i++)
        {
            if (PlayerPrefs.GetInt("Level") == i)
            {
                Levels[i].SetActive(true);
                PlayerHealth.gameObject.transform.position = InstPoints[i].position;
            }
            else
            {
                Levels[i].SetActive(false);
            }
        }

        // Levels 0 to 9 each get a line of text; any other value leaves the text as it is.
        switch (PlayerPrefs.GetInt("Level"))
        {
            case 0: Instructions.text = "You just have knife find the enemy and kill him.";
                break;
            case 1:
                Instructions.text = "There few enemies around find them and kill then using their knifes.";
                break;
            case 2:
                Instructions.text = "This time you have a pistol switch you weapon and kill the enemies.";
                break;
            case 3:
                Instructions.text = "Now you have a machine gun switch you weapon and kill the enemies.";
                break;
            case 4:
                Instructions.text = "It will be harder for you the kill the enemies but use all your weapons to kill them.";
                break;
            case 5:
                Instructions.text = "There are enemies having meeting use hand granade to kill them all.";
                break;
            case 6:
                Instructions.text = "Use your weapons efficiently to clear the area.";
                break;
            case 7:
                Instructions.text = "There are few more enemies be alert and kill them.";
                break;
            case 8:
                Instructions.text = "Again you have to use grande to kill the maximum enimes at a time.";
                break;
            case 9:
                Instructions.text = "There are few more enemies be alert and kill them.";
                break;
        }

        // Gameplay UI stays hidden until BtnDone closes the mission details.
        GamePlay.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        // hitPoints is treated as out of 100, so 75 points gives a fill of 0.75.
        HealthBar.fillAmount = PlayerHealth.hitPoints / 100f;
       
       
        // This check runs every frame, so another Dialog coroutine starts on each frame while no
        // enemies remain.
        if (Enemies.Npcs.Count < 1)
        {
            LC = true;
            StartCoroutine(Dialog());
            Debug.LogError("LC Error");
        }
        else
        {
            LC = false;
        }

        if (PlayerHealth.hitPoints < 1)
        {
            GO = true;
            StartCoroutine(Dialog());
        }
        if (Paused)
        {
            PauseDialog.SetActive(true);
            GamePlay.SetActive(false);
            Time.timeScale = 0;
        }
        else if (!Paused && !LC && !GO && !MissionDetails.activeInHierarchy)
        {
            PauseDialog.SetActive(false);
            GamePlay.SetActive(true);
        }

    }

    private System.Collections.IEnumerator Dialog()
    {

        // WaitForSeconds runs on scaled time, so it does not finish while the time scale is 0.
        yield return new WaitForSeconds(1f);
        if (LC)
        {
            // Unlocks only forward and only from levels below 6. For example, with Level 2 and
            // LevelLock 1 it stores 3, and with Level 6 nothing changes.
            if (PlayerPrefs.GetInt("LevelLock", 0) < PlayerPrefs.GetInt("Level", 0) + 1 && PlayerPrefs.GetInt("Level", 0) < 6)
            {
                
                PlayerPrefs.SetInt("LevelLock", PlayerPrefs.GetInt("Level", 0) + 1);
            }
            GamePlay.SetActive(false);
            LCDialog.SetActive(true);
        }
        else if (GO)
        {
            GamePlay.SetActive(false);
            GODialog.SetActive(true);
            // Time is frozen after the dialog opens, which is why BtnMenu sets it back to 1.
            Time.timeScale = 0;
        }
    }

    public void BtnPause()
    {
        Paused = true;
        FindObjectOfType<AdManager>().ShowUnityAds();
    }

    public void BtnMenu()
    {
        // The menu runs on scaled time too.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
        FindObjectOfType<AdManager>().ShowUnityAds();
    }
    public void BtnResume()
    {
        Time.timeScale = 1;
        Paused = false;
    }

    public void BtnRestart()
    {
        // Each restart costs one fuel, and with none left the refill dialog opens.
        if (FuelScript.Fuel > 0)
        {
            FuelScript.Fuel--;
            SceneManager.LoadScene("LoadingScene");
        }
        else
        {
            RefillDialog.SetActive(true);
        }
    }
    public void BtnDone()
    {
        MissionDetails.SetActive(false);
        GamePlay.SetActive(true);
        // Map markers are switched on only when the mission starts.
        EnemyMarkers = FindObjectsOfType<MapMarker>();
        foreach (MapMarker enemy in EnemyMarkers)
        {
            enemy.enabled = true;
        }
    }

    public void BtnBack()
    {
        RefillDialog.SetActive(false);
       
    }

    public void BtnRefill()
    {
        FindObjectOfType<AdManager>().ShowUnityRewardedAd();
        StartCoroutine(Refill());

        // The video ends frames after it starts, so the refill waits for its flag.
        System.Collections.IEnumerator Refill()
        {
            while (!AdManager.reviveVideoWatched) yield return null;
            RefillDialog.SetActive(false);
            PlayerPrefs.SetInt("Fuel", 10);
            FuelScript.Fuel = PlayerPrefs.GetInt("Fuel");
            RefillDialog.SetActive(false);
            // Clearing the flag makes the next refill wait for a new video.
            AdManager.reviveVideoWatched = false;
        }
    }
    public void BtnNext()
    {
        if (FuelScript.Fuel > 0)
        {
            FindObjectOfType<AdManager>().ShowUnityAds();
            FuelScript.Fuel--;
            // Advances the stored level before loading, so Start in the new scene reads the next
            // index.
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level", 0) + 1);
            SceneManager.LoadScene("GamePlay");
        }
        else
        {
            RefillDialog.SetActive(true);
        }
    }

}
