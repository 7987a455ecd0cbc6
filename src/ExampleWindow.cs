using UnityEngine;
using Soomla.Store;
using Soomla.Highway;

/// <summary>
/// Class that initializes the store items defined in the example assets
/// </summary>
public class ExampleWindow : MonoBehaviour {

    /// <summary>
    /// Function that initialize the created in-game items
    /// </summary>
    void Start ()
    {
        // Highway is initialized before the store, which then loads these assets.
        SoomlaHighway.Initialize();
        SoomlaStore.Initialize(new ExampleAssets());
    }
}
