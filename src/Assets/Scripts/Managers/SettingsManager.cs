/*
 * Keeps a static blood-effect flag, loaded from PlayerPrefs "bloodactive" in Awake with on as the
 * default, and saved as 1 or 0.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour 
{
    public static bool IS_BLOOD_ACTIVE;

	// Use this for initialization
	void Awake () 
    {
        IS_BLOOD_ACTIVE = PlayerPrefs.GetInt("bloodactive", 1) == 1 ? true : false;
    }
	
    public static void SetBloodStatus(bool isActive)
    {
        PlayerPrefs.SetInt("bloodactive", isActive ? 1 : 0);
        IS_BLOOD_ACTIVE = isActive;
    }
}
