using UnityEngine;

public class SplashFade : MonoBehaviour 
{
	private Material m_plane;
	
	private float f_fade;
	
	void OnEnable()
	{
		m_plane = renderer.material;
		
		f_fade = 0.0f;
		
		// Alpha rises 0.09 every 0.03s, reaching full opacity after about 12 ticks (0.36s).
		InvokeRepeating("Fade", 0.03f, 0.03f);
	}
	
	void Fade()
	{
		
		// Keeps rising past 1 because the repeat is never cancelled.
		f_fade+=0.09f;
		
		m_plane.SetColor("_Color", new Color(1.0f,1.0f,1.0f,f_fade));
	}

}
