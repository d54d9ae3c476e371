/*
 * Drives the main menu: Start fills in missing PlayerPrefs defaults, shows or hides the level
 * buttons by the saved LevelLock value and shows an ad after two seconds. The button handlers then
 * swap between the menu, level, settings and refill dialogs, and load LoadingScene with the chosen
 * level stored in "Level". PlayerPrefs and the static FuelScript.Fuel are state shared with other
 * scenes. Update polls AdManager.reviveVideoWatched to grant a fuel refill after a rewarded video.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
   
    public GameObject MenuDialog, LevelDialog, SettingsDialog, BtnSoundOn, BtnSoundOff, RefillDialog;
    public AdManager AD;
    public AudioClip BtnClick;
    public GameObject[] BtnLevels;
    AudioSource source;
    public Text txtCoins, txtPrice;
    public GameObject playBtnPointer, settingPointer, moreGamesPointer;
    public Button Settings, MoreGames;
    private static string packageName = "com.get.civillian.strike";
    private string urlString = "market://details?id=" + packageName;
    /// <summary>
    /// Lets the rewarded-video refill in Update be applied only once per instance of this menu.
    /// </summary>
    private bool RefillE = true;

    // Use this for initialization

    IEnumerator Start () {

        if(PlayerPrefs.GetInt("moreGamesStatus")==1)
        {
            moreGamesPointer.SetActive(false);
        }

        source = GetComponent<AudioSource>();
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
        }

        
            if (!PlayerPrefs.HasKey("LevelLock"))
            {
                PlayerPrefs.SetInt("LevelLock", 0);
            }
        
        if (!PlayerPrefs.HasKey("Coins"))
        {
            PlayerPrefs.SetInt("Coins", 0);
        }
        

        // Starts at 1, so the first entry is never toggled; with LevelLock 2, entries 1 and 2 are
        // deactivated and entries 3 onward are activated.
        for ( int i = 1; i < BtnLevels.Length; i++)
		{
			if (i <= PlayerPrefs.GetInt("LevelLock"))
			{
				BtnLevels[i].SetActive(false);
			}
			else
			{
				BtnLevels[i].SetActive(true);
			}
		}

		AD = FindObjectOfType<AdManager>();


        yield return new WaitForSeconds(2);
        AD.ShowChartboost();
    }

	void Update()
	{
        txtCoins.text = PlayerPrefs.GetInt("Coins").ToString();
        // The flag is cleared after use so the same watched video does not trigger a second
        // refill.
        if (AdManager.reviveVideoWatched && RefillE)
        {
            RefillDialog.SetActive(false);
            PlayerPrefs.SetInt("Fuel", 10);
            FuelScript.Fuel = PlayerPrefs.GetInt("Fuel");
            RefillDialog.SetActive(false);
            RefillE = false;
            AdManager.reviveVideoWatched = false;
            Debug.LogError("Refilled");

        }


    }
    public void SoundOn()
	{
        PlayerPrefs.SetInt("Sound", 0);
	}

	public void SoundOff()
	{
        source.PlayOneShot(BtnClick);

        PlayerPrefs.SetInt("Sound", 1);
	}

    public void onRateUsYes()
    {
        Application.OpenURL(urlString);
        // Grants the 50 coins only while "rateTutorial" reads 0.
        if (PlayerPrefs.GetInt("rateTutorial") == 0)
        {
            GameData.setRateUsTutorialStatus();
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 50);
        }
    }

    public void BtnLBack()
	{
		source.PlayOneShot(BtnClick);
		LevelDialog.SetActive(false);
		MenuDialog.SetActive(true);
	}

	public void BtnRateUs()
	{
		source.PlayOneShot(BtnClick);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.get.civillian.strike");
	}

	public void BtnPlay()
	{
        source.PlayOneShot(BtnClick);

        // A zero "FirstTime" sends the player straight into level 0; LoadScene finishes on the
        // next frame, so the status call after it still runs.
        if (PlayerPrefs.GetInt("FirstTime") == 0)
        {
            PlayerPrefs.SetInt("Level", 0);
            SceneManager.LoadScene("LoadingScene");
            GameData.setFirstTimeStatus();
        }
        else
        {


            source.PlayOneShot(BtnClick);
            MenuDialog.SetActive(false);
            LevelDialog.SetActive(true);
            AD.ShowInterstial();
        }



    }
    public void moreGames()
    {
        AD.getMoreGames();

        GameData.setMoreGamesStatus();
        moreGamesPointer.SetActive(false);
    }

	public void BtnSettings()
	{
        if (PlayerPrefs.GetInt("settingStatus") == 0)
        {
            GameData.setSettingsStatus();
            settingPointer.SetActive(false);

        }
		source.PlayOneShot(BtnClick);
		MenuDialog.SetActive(false);
		SettingsDialog.SetActive(true);
	}

	public void BtnLevel(int LvlNum)
	{
		// With fuel left but LvlNum above LevelLock, the tap does nothing; with no fuel, the
		// refill dialog opens instead.
		if(FuelScript.Fuel > 0)
        {
			if (PlayerPrefs.GetInt("LevelLock") >= LvlNum)
			{
				FuelScript.Fuel--;
				source.PlayOneShot(BtnClick);
				PlayerPrefs.SetInt("Level", LvlNum);
				SceneManager.LoadScene("LoadingScene");
			}
		}
		else
		{
			RefillDialog.SetActive(true);
		}

	}

	public void BtnBack()
	{
		source.PlayOneShot(BtnClick);
		SettingsDialog.SetActive(false);
		MenuDialog.SetActive(true);
	}

	public void RefillEngery()
	{
		source.PlayOneShot(BtnClick);
        // The refill itself is applied later in Update, once AdManager reports the video as
        // watched.
        AD.ShowUnityRewardedAd();
       
		Debug.Log("Energy Refill");
	}

	public void RefillBack()
	{
		source.PlayOneShot(BtnClick);
		RefillDialog.SetActive(false);
	}

	public void Quit()
	{
		Application.Quit();
	}
}
