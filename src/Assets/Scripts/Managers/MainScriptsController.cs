/*
 * Keeps its GameObject alive across scene loads and requests 60 frames per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainScriptsController : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        Application.targetFrameRate = 60;
    }

}
