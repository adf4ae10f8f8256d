// Stand-in for Unity's player loop, not the engine: loads a scene built in code, in place of every
// object that DontDestroyOnLoad did not mark, and runs its frames
// at a fixed frame time - Start, FixedUpdate, Update, coroutines and invokes, OnGUI, then the
// objects destroyed in the frame. Time, Screen and Debug as the scripts read them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public const float f_frameTime = 0.02f;

		internal static readonly List<GameObject> l_objects = new List<GameObject>();
		internal static readonly List<Object> l_destroy = new List<Object>();
		internal static bool b_loading;

		//objects made in ao_build wake together at its end, as a scene loads
		public static void Load(Action ao_build)
		{
			foreach(GameObject go_object in l_objects.ToArray())
			{
				if(go_object.transform.parent == null && !go_object.b_kept)
				{
					go_object.DestroyNow();
				}
			}
			b_loading = true;
			try
			{
				ao_build();
			}
			finally
			{
				b_loading = false;
			}
			foreach(GameObject go_object in l_objects.ToArray())
			{
				if(go_object.transform.parent == null && go_object.activeInHierarchy)
				{
					go_object.Activation(true);
				}
			}
		}

		//runs the frames of that many seconds
		public static void Run(float af_seconds)
		{
			int i_frames = Math.Max(1, (int)Math.Round(af_seconds / f_frameTime));
			for(int i = 0; i < i_frames; i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			Time.i_frameCount++;
			Time.d_time += f_frameTime;
			List<MonoBehaviour> l_scripts = new List<MonoBehaviour>();
			foreach(GameObject go_object in l_objects.ToArray())
			{
				foreach(Component o_comp in go_object.l_components)
				{
					if(o_comp is MonoBehaviour)
					{
						l_scripts.Add((MonoBehaviour)o_comp);
					}
				}
			}
			foreach(MonoBehaviour o_script in l_scripts)
			{
				if(o_script.b_live && !o_script.b_started)
				{
					o_script.b_started = true;
					o_script.Message("Start", new object[0]);
				}
			}
			Call(l_scripts, "FixedUpdate");
			Call(l_scripts, "Update");
			foreach(MonoBehaviour o_script in l_scripts)
			{
				if(!o_script.b_destroyed)
				{
					o_script.Tick();
				}
			}
			Call(l_scripts, "OnGUI");
			GUI.EndFrame();
			while(l_destroy.Count > 0)
			{
				Object o_object = l_destroy[0];
				l_destroy.RemoveAt(0);
				if(o_object is GameObject)
				{
					((GameObject)o_object).DestroyNow();
				}
				else
				{
					((Component)o_object).DestroyNow();
				}
			}
		}

		static void Call(List<MonoBehaviour> al_scripts, string as_method)
		{
			foreach(MonoBehaviour o_script in al_scripts)
			{
				if(o_script.b_live && o_script.b_started && !o_script.b_destroyed)
				{
					o_script.Message(as_method, new object[0]);
				}
			}
		}

		//a new start: no objects, time 0, no input, empty PlayerPrefs
		public static void Reset()
		{
			foreach(GameObject go_object in l_objects.ToArray())
			{
				if(go_object.transform.parent == null)
				{
					go_object.DestroyNow();
				}
			}
			l_objects.Clear();
			l_destroy.Clear();
			Time.d_time = 0;
			Time.i_frameCount = 0;
			Input.Feed();
			GUI.EndFrame();
			Resources.Clear();
			PlayerPrefs.DeleteAll();
			Debug.errorCount = 0;
		}
	}

	public static class Time
	{
		internal static double d_time;
		internal static int i_frameCount;

		public static float deltaTime { get { return PlayerLoop.f_frameTime; } }
		public static int frameCount { get { return i_frameCount; } }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Debug
	{
		//errors logged since the start, for the host to see
		public static int errorCount;

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			errorCount++;
			Console.Error.WriteLine("error: " + message);
		}

		public static void LogException(Exception exception)
		{
			errorCount++;
			Console.Error.WriteLine("exception: " + exception);
		}
	}
}
