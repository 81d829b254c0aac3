// Stand-in for NGUI, the Unity UI package that no registry serves here: the label and the slider
// that the game's scripts set, which the example prints.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISlider : MonoBehaviour
{
	float value;

	/// <summary>Kept within 0..1.</summary>
	public float sliderValue
	{
		get { return value; }
		set { this.value = Mathf.Clamp(value, 0, 1); }
	}
}
