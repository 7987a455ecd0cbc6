using UnityEngine;

/// <summary>
/// Component attached to a dog
/// </summary>
public class DogsActivate : MonoBehaviour {
    
}
