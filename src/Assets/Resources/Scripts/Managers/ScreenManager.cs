using UnityEngine;

public class ScreenManager : MonoBehaviour 
{
    public Enums.Screen ActiveScreen;
	// Use this for initialization
	void Start () 
    {
        // Start overwrites any Inspector value, so every run opens on Splash.
        ActiveScreen = Enums.Screen.Splash;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
