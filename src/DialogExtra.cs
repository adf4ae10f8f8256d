using UnityEngine;

public class DialogExtra : MonoBehaviour {

	//fadeplane for the flash effect
	public GameObject go_fadePlane;
	
	//material to get and call color on
	Material m_fadePlane;
	
	//current alpha - faded it out over time
	float f_alpha;

	//called whenever this dialog is displayed
	void OnEnable () 
	{
		//get the material reference
		if(m_fadePlane == null)
		{
			// Reading renderer.material gives this renderer its own material copy; it is fetched
			// once and reused.
			m_fadePlane = go_fadePlane.renderer.material;
		}
		
		//and make sure the flash effect is disabled
		go_fadePlane.SetActive(false);
	}
	
	//called from results/startgame when this extra is used
	void FlashFadePlane()
	{
		//play a sound as the flash is flashed
		if(Global.f_soundVolume > 0.0f)
		{
			audio.volume = Global.f_soundVolume;
			audio.Play();
		}
		
		//fully visible as default
		f_alpha = 1.0f;
		go_fadePlane.SetActive(true);
		
		//start the fade out (and deactivation of plane in the end)
		InvokeRepeating("Flash", 0.03f, 0.03f);
	}
	
	//called several times a second (was bit easier to do this from results screen) and updates the flash effect
	void Flash()
	{
		//set the alpha level each step, fade out and deactivate plane again
		m_fadePlane.SetColor("_Color", new Color(1,1,1,f_alpha));
		// The colour is set before the decrement, so the first tick is fully white. At 0.09 per
		// 0.03 s tick it fades out in about 12 ticks (0.36 s).
		f_alpha -= 0.09f;
		
		if(f_alpha <= 0.0f)
		{
			CancelInvoke("Flash");
			go_fadePlane.SetActive(false);
		}
	}
	
	//called whenever this dialog is closed (either backbutton or close btn) - safetycheck to stop any effect on this
	void OnDisable () 
	{
		CancelInvoke("Flash");
		
		// Checked because the plane may already be destroyed when the dialog is torn down.
		if(go_fadePlane)
		{
			go_fadePlane.SetActive(false);
		}
	}
}
