// Stand-in for Unity's engine, not the engine: assets and the components that hold them - Material
// (keeps what is set), Texture, TextAsset, AudioClip, Renderer, AudioSource and Animation (state only,
// no sound or motion) - with Resources and an in-memory PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> d_values;

		public Material()
		{
			d_values = new Dictionary<string, object>();
		}

		public Material(Material source)
		{
			d_values = new Dictionary<string, object>(source.d_values);
			name = source.name;
		}

		public void SetColor(string propertyName, Color color) { d_values[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, new Color(0, 0, 0, 0)); }
		public void SetFloat(string propertyName, float value) { d_values[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetTexture(string propertyName, Texture texture) { d_values[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureScale(string propertyName, Vector2 scale) { d_values[propertyName + "_scale"] = scale; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { d_values[propertyName + "_offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_offset", Vector2.zero); }

		T Get<T>(string as_key, T ao_default)
		{
			object o_value;
			return d_values.TryGetValue(as_key, out o_value) ? (T)o_value : ao_default;
		}
	}

	public class Texture : Object
	{
	}

	public class TextAsset : Object
	{
		readonly string s_text;

		public TextAsset(string text)
		{
			s_text = text;
		}

		public string text { get { return s_text; } }
	}

	public sealed class AudioClip : Object
	{
		readonly float f_length;

		/// <summary>
		/// Here a clip is made with new from just a name and a length. Unity's AudioClip has no
		/// public constructor and is made with AudioClip.Create.
		/// </summary>
		public AudioClip(string as_name, float af_length)
		{
			name = as_name;
			f_length = af_length;
		}

		public float length { get { return f_length; } }
	}

	public class Renderer : Component
	{
		Material m_shared;
		bool b_instanced;

		public Material sharedMaterial
		{
			get { return m_shared; }
			set { m_shared = value; b_instanced = false; }
		}

		//the first read gives this renderer its own copy, as in Unity
		public Material material
		{
			get
			{
				if(!b_instanced)
				{
					m_shared = m_shared != null ? new Material(m_shared) : new Material();
					b_instanced = true;
				}
				return m_shared;
			}
			set { m_shared = value; b_instanced = true; }
		}

		internal override void CopyFrom(Component ao_source, Dictionary<object, object> ad_map)
		{
			m_shared = ((Renderer)ao_source).m_shared;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool b_playing;
		double d_start;

		//until the clip's end, or Stop/Pause
		public bool isPlaying
		{
			get { return b_playing && clip != null && (loop || Time.d_time - d_start < clip.length); }
		}

		public void Play()
		{
			b_playing = true;
			d_start = Time.d_time;
		}

		public void Stop()
		{
			b_playing = false;
		}

		/// <summary>
		/// In Unity, Pause keeps the play position for UnPause. Here Pause is the same as Stop, and
		/// a later Play starts again from the clip's beginning.
		/// </summary>
		public void Pause()
		{
			b_playing = false;
		}

		internal override void CopyFrom(Component ao_source, Dictionary<object, object> ad_map)
		{
			base.CopyFrom(ao_source, ad_map);
			AudioSource o_source = (AudioSource)ao_source;
			clip = o_source.clip;
			volume = o_source.volume;
			pitch = o_source.pitch;
			loop = o_source.loop;
		}
	}

	public class AnimationState
	{
		public string name;
		public float length;
		public float speed = 1f;
		public float time;
		internal bool b_loop;
		internal bool b_playing;
		internal double d_start;

		public static implicit operator bool(AnimationState ao_state)
		{
			return (object)ao_state != null;
		}
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> d_states = new Dictionary<string, AnimationState>();
		string s_default;

		//the host's part: a clip of that length, the first one being the default
		public void AddClip(string as_name, float af_length, bool ab_loop)
		{
			d_states[as_name] = new AnimationState { name = as_name, length = af_length, b_loop = ab_loop };
			if(s_default == null)
			{
				s_default = as_name;
			}
		}

		//null when there is no such clip
		public AnimationState this[string name]
		{
			get
			{
				AnimationState o_state;
				return d_states.TryGetValue(name, out o_state) ? o_state : null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach(string s_name in d_states.Keys)
				{
					if(IsPlaying(s_name))
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState o_state = this[name];
			return o_state != null && o_state.b_playing && (o_state.b_loop || Time.d_time - o_state.d_start < o_state.length / o_state.speed);
		}

		public bool Play()
		{
			return s_default != null && Play(s_default);
		}

		public bool Play(string animation)
		{
			AnimationState o_state = this[animation];
			if(o_state == null)
			{
				return false;
			}
			Stop();
			o_state.b_playing = true;
			o_state.d_start = Time.d_time;
			o_state.time = 0f;
			return true;
		}

		/// <summary>
		/// fadeLength is ignored here, and the clip switches at once. Unity blends from the old
		/// clip to the new one over fadeLength.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach(AnimationState o_state in d_states.Values)
			{
				o_state.b_playing = false;
			}
		}

		public void Stop(string name)
		{
			AnimationState o_state = this[name];
			if(o_state != null)
			{
				o_state.b_playing = false;
			}
		}

		/// <summary>
		/// This body is empty, so nothing is applied to the object. Unity's Sample applies the
		/// current animation state to the object right away.
		/// </summary>
		public void Sample()
		{
		}

		internal override void CopyFrom(Component ao_source, Dictionary<object, object> ad_map)
		{
			base.CopyFrom(ao_source, ad_map);
			Animation o_source = (Animation)ao_source;
			foreach(AnimationState o_state in o_source.d_states.Values)
			{
				d_states[o_state.name] = new AnimationState { name = o_state.name, length = o_state.length, speed = o_state.speed, b_loop = o_state.b_loop };
			}
			s_default = o_source.s_default;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> d_registered = new Dictionary<string, Object>();

		//the host's part: a prefab the scene keeps under that path
		public static void Register(string path, Object asset)
		{
			d_registered[path] = asset;
		}

		//a registered prefab, else a file under the build's Resources folder; null when there is none
		public static Object Load(string path)
		{
			Object o_asset;
			if(d_registered.TryGetValue(path, out o_asset))
			{
				return o_asset;
			}
			string s_file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if(File.Exists(s_file + ".txt"))
			{
				return new TextAsset(File.ReadAllText(s_file + ".txt")) { name = Path.GetFileName(path) };
			}
			if(File.Exists(s_file + ".png") || File.Exists(s_file + ".jpg"))
			{
				return new Texture { name = Path.GetFileName(path) };
			}
			return null;
		}

		/// <summary>
		/// This does nothing and returns nothing. Unity's version unloads unreferenced assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}

		internal static void Clear()
		{
			d_registered.Clear();
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> d_prefs = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { d_prefs[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { d_prefs[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { d_prefs[key] = value; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return d_prefs.ContainsKey(key); }
		public static void DeleteAll() { d_prefs.Clear(); }

		static T Get<T>(string as_key, T ao_default)
		{
			object o_value;
			return d_prefs.TryGetValue(as_key, out o_value) && o_value is T ? (T)o_value : ao_default;
		}
	}
}
