using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script allows the transfer of data from one scene to another
/// </summary>
public class DataManager : MonoBehaviour
{
	/// <summary>
	/// Values are stored as object, so callers must cast them back to the type they stored.
	/// </summary>
	private Dictionary<string, object> values = new Dictionary<string, object> ();
    private static DataManager instance;

    /// <summary>
    /// A dictionary with all the data
    /// </summary>
    public Dictionary<string, object> Dictionary
	{
		get
		{
			return values;
		}
	}

    /// <summary>
    /// An instance of the data manager
    /// </summary>
    public static DataManager Instance 
	{
		get
		{
			return instance;
		}
	}

    /// <summary>
    /// Function to set an instance of the data manager
    /// </summary>
    void Awake ()
	{
		// A manager kept from an earlier scene stays the shared instance; a later copy goes.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

    /// <summary>
    /// Function that Dont Destroys the gameObject when a new scene loads
    /// </summary>
    void Start ()
	{
		// Keeps the data alive across scene loads.
		DontDestroyOnLoad (this.gameObject);
    }

    /// <summary>
    /// Function to add new data to the dictionary
    /// </summary>
    /// <param name="key">The key that is used to add the data</param>
    /// <param name="value">The object to add</param>
    public void Add(string key, object value)
	{
		// Adding an existing key overwrites its value instead of throwing.
		if (values.ContainsKey (key))
		{
			values.Remove (key);
		}

		values.Add (key, value);
	}

    /// <summary>
    /// Function to get the objet from the dictionary
    /// </summary>
    /// <param name="key">The key of the data</param>
    /// <returns>The object from the dictionary</returns>
    public object Get(string key)
	{
        // A missing key returns the string "(none)" instead of null. Callers should test HasKey or
        // compare with this string before casting.
		object result = null;
        
		if (values.ContainsKey (key))
		{
			values.TryGetValue (key, out result);
		} 
		else
		{
			result = "(none)";
		}
        
		return result;
    }

    /// <summary>
    /// Function to check if the dictionary has the passed key
    /// </summary>
    /// <param name="key">The key to check</param>
    /// <returns>True or false if the dictionary has or not the key</returns>
    public bool HasKey(string key)
    {
        return values.ContainsKey(key);
    }

    /// <summary>
    /// Function to remove the key in the dictionary
    /// </summary>
    /// <param name="key">The passed key to delete from the dictionary</param>
    public void DeleteKey(string key)
    {
        // Removing a missing key does nothing.
        values.Remove(key);
    }
}
