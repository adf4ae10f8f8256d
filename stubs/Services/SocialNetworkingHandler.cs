// Stand-in for the social networking service, not rebuilt: it logs that it was asked, nothing else.
using UnityEngine;

public class SocialNetworkingHandler
{
	static SocialNetworkingHandler o_instance = new SocialNetworkingHandler();

	public static SocialNetworkingHandler Instance
	{
		get { return o_instance; }
	}

	public void CheckAchievementsToPost()
	{
		Debug.Log("achievements to post checked");
	}
}
