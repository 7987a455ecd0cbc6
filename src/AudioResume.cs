using UnityEngine;

/// <summary>
/// Class that resumes the menu audio
/// </summary>
public class AudioResume : MonoBehaviour
{
    /// <summary>
    /// Function that change from game audio to menu audio
    /// </summary>
    public void OnClick()
    {
        // Both instances must exist; the menu music resumes from where the game scene paused it.
        AudioPlay.Instance.Source.Play();
        AudioPlayGame.Instance.Source.Pause();
    }
}
