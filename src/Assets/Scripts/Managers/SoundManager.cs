/*
 * Applies and persists two volume levels: MusicVolume drives Theme, and OtherVolume drives both
 * City and Shoot. Each property setter writes PlayerPrefs and updates the sources at once.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public static SoundManager Instance;

    public AudioSource Theme;
    public AudioSource City;
    public AudioSource Shoot;

    private float musicVolume;
    private float otherVolume;

    public float MusicVolume
    {
        get { return musicVolume; }
        set 
        {
            musicVolume = value;
            PlayerPrefs.SetFloat("MusicVolume", value);
            UpdateVolumes();
        }
    }

    public float OtherVolume
    {
        get { return otherVolume; }
        set 
        {
            otherVolume = value;
            PlayerPrefs.SetFloat("OtherVolume", value);
            UpdateVolumes();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Instance is assigned in Start, so it stays null while other scripts run Awake.
        Instance = this;
        // Assigning through the properties also writes the loaded values back to PlayerPrefs,
        // defaulting to 1.
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
        OtherVolume = PlayerPrefs.GetFloat("OtherVolume", 1f);
        UpdateVolumes();
    }

    void UpdateVolumes()
    {
        Theme.volume = MusicVolume;
        City.volume = OtherVolume;
        Shoot.volume = OtherVolume;
    }
}
