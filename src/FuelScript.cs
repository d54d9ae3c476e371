using UnityEngine;

public class FuelScript : MonoBehaviour
{
    // Kept in the "Fuel" pref, so fuel spent in one scene stays spent in the next. A new player
    // has a full tank.
    public static int Fuel
    {
        get { return PlayerPrefs.GetInt("Fuel", 10); }
        set { PlayerPrefs.SetInt("Fuel", value); }
    }
}
