using UnityEngine;

public class DestroyAsset : MonoBehaviour {

	//variables that can be set up from Unity
	public bool destroyOnIOS;
	public bool destroyOnAndroid;
	public bool destroyOnStandalone;
	
	//called as the object is loaded
	void Awake ()
	{
		//destroy it (to clean up textures and meshes) when used on an android - by setting bool in Unity editor
		if(destroyOnAndroid)
		{
			Destroy(this.gameObject);
		}
	}
}
