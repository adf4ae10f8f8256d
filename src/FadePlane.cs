/*
 * Fades a black plane to 75% opacity each time it is enabled, adding 0.06 alpha every 0.03
 * seconds, which takes 13 steps.
 */
using UnityEngine;

public class FadePlane : MonoBehaviour
{
	float f_alpha = 0.0f;
	
	void OnEnable()
	{
		f_alpha = 0.0f;
		
		renderer.material.SetColor("_Color", new Color(0, 0, 0, 0));
		InvokeRepeating("Fade", 0.03f, 0.03f);
	}
	
	void Fade()
	{
		f_alpha += 0.06f;
		
		renderer.material.SetColor("_Color", new Color(0, 0, 0, f_alpha));
		
		if(f_alpha >= 0.75f)
		{
			renderer.material.SetColor("_Color", new Color(0, 0, 0, 0.75f));
			
			CancelInvoke("Fade");
		}
	}
	
	void OnDisable()
	{
		CancelInvoke("Fade");
	}
}
