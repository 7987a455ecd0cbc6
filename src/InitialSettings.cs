using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Initializes the quality of the game and the google play authentication
/// </summary>
public class InitialSettings : MonoBehaviour
{
    /// <summary>
    /// Function that activates the google play authentication
    /// </summary>
    void Awake()
    {
        // Activated in Awake so that Social.Active is the Play Games platform before Start casts
        // it.
        PlayGamesPlatform.Activate();
    }
    
    /// <summary>
    /// Function that determines the current quality of the game
    /// </summary>
    void Start()
    {
        //Authenticate Google Play Games silently.
        ((PlayGamesPlatform)Social.Active).Authenticate((bool success) => { }, true);

        // A first launch stores setting 0, which maps to the lowest level used here.
        if (!PlayerPrefs.HasKey("KittyGameQuality"))
        {
            PlayerPrefs.SetInt("KittyGameQuality", 0);
        }
        int actualQualityLevel = PlayerPrefs.GetInt("KittyGameQuality");

        // The saved setting is offset by one: 0, 1 and 2 become quality levels 1, 2 and 3. Other
        // values leave the level unchanged.
        switch (actualQualityLevel)
        {
            case 0:
                QualitySettings.SetQualityLevel(1);
                break;
            case 1:
                QualitySettings.SetQualityLevel(2);
                break;
            case 2:
                QualitySettings.SetQualityLevel(3);
                break;
        }
    }
}
