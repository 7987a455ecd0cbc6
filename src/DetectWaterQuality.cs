/*
 * On Start, picks the water for the current quality level: each of levels 1 to 3 turns on one of
 * the three water objects and turns off the other two, and enables the camera's
 * ColorCorrectionCurves only at levels 2 and 3.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Class to manipulate the water of ther game
/// </summary>
public class DetectWaterQuality : MonoBehaviour {
    public GameObject lowerWater;
    public GameObject lowWater;
    public GameObject highWater;
    public GameObject cameraKitty;

    /// <summary>
    /// Function that activate or deactivate the water and the effects
    /// </summary>
    void Start () {
        // Any other level matches no case, so the water objects and the camera effect keep their
        // scene settings.
        switch (QualitySettings.GetQualityLevel())
        {
            case 1:
                lowWater.SetActive(false);
                highWater.SetActive(false);
                lowerWater.SetActive(true);
                cameraKitty.GetComponent<ColorCorrectionCurves>().enabled = false;
                break;
            case 2:
                lowWater.SetActive(true);
                highWater.SetActive(false);
                lowerWater.SetActive(false);
                cameraKitty.GetComponent<ColorCorrectionCurves>().enabled = true;
                break;
            case 3:
                lowWater.SetActive(false);
                highWater.SetActive(true);
                lowerWater.SetActive(false);
                cameraKitty.GetComponent<ColorCorrectionCurves>().enabled = true;
                break;
        }
    }
}
