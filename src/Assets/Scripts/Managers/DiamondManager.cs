/*
 * Keeps the diamond count, loading it from PlayerPrefs at Awake and saving every change.
 */
using UnityEngine;

public class DiamondManager : MonoBehaviour
{
    private int diamond;

    public int Diamond
    {
        get { return diamond; }
        set
        {
            diamond = value;
            PlayerPrefs.SetInt("Diamond", value);
        }
    }

    void Awake()
    {
        diamond = PlayerPrefs.GetInt("Diamond", 0);
    }
}
