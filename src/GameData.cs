/*
 * Static helpers that keep one-time status flags in PlayerPrefs. Each setter stores 1 under its
 * own key, and getFirstTimeStatus reads the "FirstTime" key back, returning 0 when it has never
 * been set.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.iOS;
using UnityEngine.Advertisements;



public class GameData : MonoBehaviour {


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Returns 1 once setFirstTimeStatus has run, otherwise the default 0.
	/// </summary>
	public static int getFirstTimeStatus()
	{
		return PlayerPrefs.GetInt("FirstTime", 0);
	}
	public static void setFirstTimeStatus()
	{
		PlayerPrefs.SetInt("FirstTime", 1);
	}

	public static void setRateUsTutorialStatus()
	{
		PlayerPrefs.SetInt("rateTutorial", 1);
	}

	public static void setFbStatus()
	{
		PlayerPrefs.SetInt("fbStatus", 1);
	}
	public static void setTwitterStatus()
	{
		PlayerPrefs.SetInt("twitterStatus", 1);
	}

	public static void setBikeTutorialStatus()
	{
		PlayerPrefs.SetInt("bikeTutorialStatus", 1);
	}
	public static void setSettingsStatus()
	{
		PlayerPrefs.SetInt("settingStatus", 1);
	}

	public static void SetLevelNum()
	{

	}
	public static void setMoreGamesStatus()
	{
		PlayerPrefs.SetInt("moreGamesStatus",1);
	}
}
