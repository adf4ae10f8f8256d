/*
 * Holds references to one sound slider and one music slider.
 */
using UnityEngine;

public class SoundSliders : MonoBehaviour 
{
	public UISlider ui_soundSlider;
	public UISlider ui_musicSlider;
	
	void OnEnable()
	{
	}
}
