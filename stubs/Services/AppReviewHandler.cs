// Stand-in for the store-review service, not rebuilt: it logs that it was asked, nothing else.
using UnityEngine;

public class AppReviewHandler
{
	static AppReviewHandler o_instance = new AppReviewHandler();

	public static AppReviewHandler Instance
	{
		get { return o_instance; }
	}

	public void ShowReviewDialog()
	{
		Debug.Log("review dialog asked for");
	}
}
