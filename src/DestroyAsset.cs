using UnityEngine;

public class DestroyAsset : MonoBehaviour {

	//variables that can be set up from Unity
	public bool destroyOnIOS;
	public bool destroyOnAndroid;
	public bool destroyOnStandalone;
	
	//called as the object is loaded
	void Awake ()
	{
		//destroy it (to clean up textures and meshes) on a platform whose bool is set in Unity editor
#if UNITY_ANDROID
		if(destroyOnAndroid)
#elif UNITY_IPHONE
		if(destroyOnIOS)
#else
		if(destroyOnStandalone)
#endif
		{
			Destroy(this.gameObject);
		}
	}
}
