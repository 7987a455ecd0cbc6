// Stand-ins for Unity's UI module, the modules the scripts only name in a using, the Standard Assets image
// effect and the Ultimate Joystick asset: plain components holding what the scripts read and write.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class InputField : Behaviour { public string text = ""; }
	public class Slider : Behaviour { public float value; }
	public class Image : Behaviour { public Color color = Color.white; }
	public struct ColorBlock { public Color normalColor; }

	public class Button : Behaviour
	{
		public ColorBlock colors = new ColorBlock { normalColor = Color.white };
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
}

namespace UnityStandardAssets.ImageEffects
{
	public class ColorCorrectionCurves : MonoBehaviour { }
}

/// <summary>The on-screen stick; the host sets JoystickPosition as the touch input.</summary>
public class UltimateJoystick : MonoBehaviour
{
	public Vector2 JoystickPosition;
}
