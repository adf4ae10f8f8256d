// Stand-in for the ad service (Chartboost), not rebuilt: it shows no ad, so the caller goes on itself.
using UnityEngine;

public class ChartBoostHandler
{
	static ChartBoostHandler o_instance = new ChartBoostHandler();

	public static ChartBoostHandler Instance
	{
		get { return o_instance; }
	}

	//an ad would reply to go_caller with CBContinue once closed; none is shown here
	public bool TryAdDisplay(GameObject go_caller)
	{
		return false;
	}
}
