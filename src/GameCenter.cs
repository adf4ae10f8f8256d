/*
 * Keeps a static reference to the most recently awakened GameCenter component.
 */
using UnityEngine;

public class GameCenter : MonoBehaviour
{
	private static	GameCenter		o_instance;
	
	public static GameCenter Instance
	{
		get
		{
			 return GameCenter.o_instance;
		}
	}
	
	void Awake()
	{
		o_instance = this;
	}
}
