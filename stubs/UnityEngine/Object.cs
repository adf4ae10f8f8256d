// Stand-in for Unity's engine (UnityEngine.dll), not the engine: its object model - Object, GameObject,
// Component, Transform, Behaviour and MonoBehaviour - with the lifecycle, messages, coroutines and
// invokes that the game's scripts rely on. DontDestroyOnLoad marks an object to stay when a scene
// loads. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string s_name = string.Empty;
		internal bool b_destroyed;

		public virtual string name
		{
			get { return s_name; }
			set { s_name = value; }
		}

		//copies a whole hierarchy, or a material
		public static Object Instantiate(Object ao_original)
		{
			if((object)ao_original == null || ao_original.b_destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if(ao_original is GameObject)
			{
				return GameObject.CloneOf((GameObject)ao_original);
			}
			if(ao_original is Material)
			{
				return new Material((Material)ao_original);
			}
			// Any other type, a component included, throws here, whereas Unity clones a component
			// together with its whole game object and clones other asset types as well.
			throw new ArgumentException("Cannot instantiate " + ao_original.GetType().Name);
		}

		//objects go at the end of the frame, as in Unity
		public static void Destroy(Object ao_object)
		{
			if((object)ao_object == null || ao_object.b_destroyed)
			{
				return;
			}
			if(ao_object is GameObject || ao_object is Component)
			{
				PlayerLoop.l_destroy.Add(ao_object);
			}
			else
			{
				ao_object.b_destroyed = true;
			}
		}

		//the object stays when a scene loads
		public static void DontDestroyOnLoad(Object ao_object)
		{
			(ao_object is Component ? ((Component)ao_object).gameObject : (GameObject)ao_object).b_kept = true;
		}

		//the components of type T on active objects
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> l_found = new List<T>();
			foreach(GameObject go_object in PlayerLoop.l_objects)
			{
				if(go_object.activeInHierarchy)
				{
					foreach(Component o_comp in go_object.l_components)
					{
						if(o_comp is T)
						{
							l_found.Add((T)o_comp);
						}
					}
				}
			}
			return l_found.ToArray();
		}

		//a destroyed object equals null, as in Unity
		public static bool operator ==(Object ao_a, Object ao_b)
		{
			if((object)ao_a == (object)ao_b)
			{
				return true;
			}
			if((object)ao_a == null)
			{
				return ao_b.b_destroyed;
			}
			if((object)ao_b == null)
			{
				return ao_a.b_destroyed;
			}
			return false;
		}

		public static bool operator !=(Object ao_a, Object ao_b)
		{
			return !(ao_a == ao_b);
		}

		public static implicit operator bool(Object ao_object)
		{
			return (object)ao_object != null && !ao_object.b_destroyed;
		}

		public override bool Equals(object ao_other)
		{
			// This is plain reference identity. In Unity, Equals(null) on a destroyed object
			// returns true, just as == does.
			return ReferenceEquals(this, ao_other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> l_components = new List<Component>();
		internal bool b_activeSelf = true;
		internal bool b_kept;
		readonly Transform t_transform;

		public GameObject(string as_name)
		{
			name = as_name;
			t_transform = new Transform();
			Attach(t_transform);
			PlayerLoop.l_objects.Add(this);
		}

		public Transform transform
		{
			get { return t_transform; }
		}

		public bool activeSelf
		{
			get { return b_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return b_activeSelf && !b_destroyed && (t_transform.t_parent == null || t_transform.t_parent.gameObject.activeInHierarchy); }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		//the first active object of that name
		public static GameObject Find(string as_name)
		{
			foreach(GameObject go_object in PlayerLoop.l_objects)
			{
				if(go_object.name == as_name && go_object.activeInHierarchy)
				{
					return go_object;
				}
			}
			return null;
		}

		public void SetActive(bool ab_value)
		{
			if(b_activeSelf == ab_value)
			{
				return;
			}
			bool b_was = activeInHierarchy;
			b_activeSelf = ab_value;
			if(b_was != activeInHierarchy)
			{
				Activation(!b_was);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component o_comp in l_components)
			{
				if(o_comp is T)
				{
					return (T)o_comp;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T o_comp = new T();
			Attach(o_comp);
			MonoBehaviour o_script = o_comp as MonoBehaviour;
			if(o_script != null && activeInHierarchy && !PlayerLoop.b_loading)
			{
				o_script.Wake();
				o_script.Live(o_script.enabled);
			}
			return o_comp;
		}

		internal void Attach(Component ao_comp)
		{
			ao_comp.go_owner = this;
			l_components.Add(ao_comp);
		}

		//calls the method on every script of an active object, private ones included
		public void SendMessage(string as_method)
		{
			Deliver(as_method, new object[0]);
		}

		public void SendMessage(string as_method, object ao_value)
		{
			Deliver(as_method, new object[] { ao_value });
		}

		void Deliver(string as_method, object[] ao_args)
		{
			bool b_received = false;
			if(activeInHierarchy)
			{
				foreach(Component o_comp in l_components.ToArray())
				{
					MonoBehaviour o_script = o_comp as MonoBehaviour;
					if(o_script != null && o_script.Message(as_method, ao_args))
					{
						b_received = true;
					}
				}
			}
			if(!b_received)
			{
				Debug.LogError("SendMessage " + as_method + " has no receiver! (" + name + ")");
			}
		}

		//Awake and OnEnable, or OnDisable, down the part of the hierarchy whose activity changed
		internal void Activation(bool ab_active)
		{
			if(PlayerLoop.b_loading || b_destroyed)
			{
				return;
			}
			foreach(Component o_comp in l_components.ToArray())
			{
				MonoBehaviour o_script = o_comp as MonoBehaviour;
				if(o_script == null || o_script.b_destroyed || activeInHierarchy != ab_active)
				{
					continue;
				}
				if(ab_active)
				{
					o_script.Wake();
					o_script.Live(o_script.enabled);
				}
				else
				{
					o_script.Live(false);
					o_script.l_routines.Clear();
				}
			}
			foreach(Transform t_child in t_transform.l_children.ToArray())
			{
				if(t_child.gameObject.b_activeSelf)
				{
					t_child.gameObject.Activation(ab_active);
				}
			}
		}

		internal static GameObject CloneOf(GameObject go_original)
		{
			Dictionary<object, object> d_map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject go_clone = CopyTree(go_original, null, d_map);
			foreach(KeyValuePair<object, object> o_pair in d_map)
			{
				if(o_pair.Key is Component && !(o_pair.Key is Transform))
				{
					((Component)o_pair.Value).CopyFrom((Component)o_pair.Key, d_map);
				}
			}
			go_clone.name = go_original.name + "(Clone)";
			go_clone.b_activeSelf = go_original.b_activeSelf;
			if(go_clone.activeInHierarchy)
			{
				go_clone.Activation(true);
			}
			return go_clone;
		}

		static GameObject CopyTree(GameObject go_source, Transform t_parent, Dictionary<object, object> d_map)
		{
			GameObject go_copy = new GameObject(go_source.name);
			go_copy.b_activeSelf = t_parent != null && go_source.b_activeSelf;
			d_map[go_source] = go_copy;
			d_map[go_source.transform] = go_copy.transform;
			go_copy.t_transform.v_localPosition = go_source.t_transform.v_localPosition;
			go_copy.t_transform.v_localScale = go_source.t_transform.v_localScale;
			if(t_parent != null)
			{
				go_copy.t_transform.t_parent = t_parent;
				t_parent.l_children.Add(go_copy.t_transform);
			}
			foreach(Component o_comp in go_source.l_components)
			{
				if(!(o_comp is Transform))
				{
					Component o_copy = (Component)Activator.CreateInstance(o_comp.GetType(), true);
					go_copy.Attach(o_copy);
					d_map[o_comp] = o_copy;
				}
			}
			foreach(Transform t_child in go_source.t_transform.l_children)
			{
				CopyTree(t_child.gameObject, go_copy.t_transform, d_map);
			}
			return go_copy;
		}

		//at the end of the frame: OnDisable, then the object and its children are gone
		internal void DestroyNow()
		{
			if(b_destroyed)
			{
				return;
			}
			if(activeInHierarchy)
			{
				Activation(false);
			}
			foreach(Transform t_child in t_transform.l_children.ToArray())
			{
				t_child.gameObject.DestroyNow();
			}
			if(t_transform.t_parent != null)
			{
				t_transform.t_parent.l_children.Remove(t_transform);
			}
			foreach(Component o_comp in l_components)
			{
				o_comp.Gone();
			}
			b_destroyed = true;
			PlayerLoop.l_objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject go_owner;

		public GameObject gameObject { get { return go_owner; } }
		public Transform transform { get { return go_owner.transform; } }
		public Renderer renderer { get { return go_owner.renderer; } }
		public AudioSource audio { get { return go_owner.audio; } }
		public Animation animation { get { return go_owner.animation; } }
		public Camera camera { get { return go_owner.camera; } }

		public override string name
		{
			get { return go_owner.name; }
			set { go_owner.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return go_owner.GetComponent<T>();
		}

		public void SendMessage(string as_method)
		{
			go_owner.SendMessage(as_method);
		}

		public void SendMessage(string as_method, object ao_value)
		{
			go_owner.SendMessage(as_method, ao_value);
		}

		//what Instantiate copies into the clone's component
		internal virtual void CopyFrom(Component ao_source, Dictionary<object, object> ad_map)
		{
		}

		internal virtual void Gone()
		{
			b_destroyed = true;
		}

		internal void DestroyNow()
		{
			if(b_destroyed)
			{
				return;
			}
			MonoBehaviour o_script = this as MonoBehaviour;
			if(o_script != null)
			{
				o_script.Live(false);
			}
			go_owner.l_components.Remove(this);
			Gone();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 v_localPosition;
		internal Vector3 v_localScale = Vector3.one;
		internal Transform t_parent;
		internal readonly List<Transform> l_children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return v_localPosition; }
			set { v_localPosition = value; }
		}

		public Vector3 localScale
		{
			get { return v_localScale; }
			set { v_localScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return t_parent == null ? v_localScale : Vector3.Scale(t_parent.lossyScale, v_localScale); }
		}

		//world = parent world position + parent scale * local, no rotation
		public Vector3 position
		{
			get { return t_parent == null ? v_localPosition : t_parent.position + Vector3.Scale(t_parent.lossyScale, v_localPosition); }
			set { v_localPosition = t_parent == null ? value : Divide(value - t_parent.position, t_parent.lossyScale); }
		}

		public Transform parent
		{
			get { return t_parent; }
			set { SetParent(value, true); }
		}

		public Transform GetChild(int ai_index)
		{
			return l_children[ai_index];
		}

		//keeps the world position and scale, as the parent setter does in Unity
		public void SetParent(Transform at_parent, bool ab_worldPositionStays)
		{
			Vector3 v_position = position;
			Vector3 v_scale = lossyScale;
			bool b_was = gameObject.activeInHierarchy;
			if(t_parent != null)
			{
				t_parent.l_children.Remove(this);
			}
			t_parent = at_parent;
			if(t_parent != null)
			{
				t_parent.l_children.Add(this);
			}
			if(ab_worldPositionStays)
			{
				position = v_position;
				v_localScale = t_parent == null ? v_scale : Divide(v_scale, t_parent.lossyScale);
			}
			if(b_was != gameObject.activeInHierarchy)
			{
				gameObject.Activation(!b_was);
			}
		}

		public void Translate(Vector3 av_translation)
		{
			position = position + av_translation;
		}

		public IEnumerator GetEnumerator()
		{
			return l_children.ToArray().GetEnumerator();
		}

		static Vector3 Divide(Vector3 av_value, Vector3 av_by)
		{
			return new Vector3(av_by.x == 0 ? 0 : av_value.x / av_by.x, av_by.y == 0 ? 0 : av_value.y / av_by.y, av_by.z == 0 ? 0 : av_value.z / av_by.z);
		}
	}

	public class Behaviour : Component
	{
		bool b_enabled = true;

		public bool enabled
		{
			get { return b_enabled; }
			set
			{
				if(b_enabled == value)
				{
					return;
				}
				b_enabled = value;
				MonoBehaviour o_script = this as MonoBehaviour;
				if(o_script != null && go_owner != null && go_owner.activeInHierarchy && !PlayerLoop.b_loading)
				{
					o_script.Live(value);
				}
			}
		}

		internal override void CopyFrom(Component ao_source, Dictionary<object, object> ad_map)
		{
			b_enabled = ((Behaviour)ao_source).b_enabled;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float f_seconds;

		public WaitForSeconds(float seconds)
		{
			f_seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator o_routine;
		internal double d_resumeAt;
		internal int i_resumeFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool b_awake;
		internal bool b_live;
		internal bool b_started;
		internal readonly List<Coroutine> l_routines = new List<Coroutine>();
		readonly List<Invocation> l_invokes = new List<Invocation>();

		static readonly Dictionary<string, MethodInfo[]> d_methods = new Dictionary<string, MethodInfo[]>();

		public bool useGUILayout = true;

		class Invocation
		{
			public string s_method;
			public double d_next;
			public float f_rate;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			l_invokes.Add(new Invocation { s_method = methodName, d_next = Time.d_time + time, f_rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			l_invokes.RemoveAll(o_invoke => o_invoke.s_method == methodName);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine(methodName, value, true);
		}

		Coroutine StartCoroutine(string as_method, object ao_value, bool ab_withValue)
		{
			MethodInfo o_method = Find(GetType(), as_method, ab_withValue ? 1 : 0);
			if(o_method == null)
			{
				Debug.LogError("Coroutine '" + as_method + "' couldn't be started! (" + name + ")");
				return null;
			}
			object[] ao_args = o_method.GetParameters().Length == 1 ? new object[] { ao_value } : new object[0];
			return StartCoroutine((IEnumerator)o_method.Invoke(this, ao_args));
		}

		//runs to its first yield at once, then on with the frames
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine o_coroutine = new Coroutine { o_routine = routine };
			l_routines.Add(o_coroutine);
			Step(o_coroutine);
			return o_coroutine;
		}

		void Step(Coroutine ao_coroutine)
		{
			bool b_more;
			try
			{
				b_more = ao_coroutine.o_routine.MoveNext();
			}
			catch(Exception o_error)
			{
				Debug.LogException(o_error);
				b_more = false;
			}
			if(!b_more)
			{
				l_routines.Remove(ao_coroutine);
				return;
			}
			// Only WaitForSeconds delays a coroutine. Anything else that is yielded, a nested
			// Coroutine included, resumes on the next frame. Unity waits until a yielded Coroutine
			// has finished.
			WaitForSeconds o_wait = ao_coroutine.o_routine.Current as WaitForSeconds;
			ao_coroutine.d_resumeAt = Time.d_time + (o_wait != null ? o_wait.f_seconds : 0f);
			ao_coroutine.i_resumeFrame = Time.frameCount + 1;
		}

		//coroutines, then invokes, that are due this frame
		internal void Tick()
		{
			foreach(Coroutine o_coroutine in l_routines.ToArray())
			{
				if(l_routines.Contains(o_coroutine) && Time.frameCount >= o_coroutine.i_resumeFrame && Time.d_time >= o_coroutine.d_resumeAt - 0.0001)
				{
					Step(o_coroutine);
				}
			}
			foreach(Invocation o_invoke in l_invokes.ToArray())
			{
				if(l_invokes.Contains(o_invoke) && Time.d_time >= o_invoke.d_next - 0.0001)
				{
					o_invoke.d_next += o_invoke.f_rate;
					Message(o_invoke.s_method, new object[0]);
				}
			}
		}

		internal void Wake()
		{
			if(!b_awake)
			{
				b_awake = true;
				Message("Awake", new object[0]);
			}
		}

		internal void Live(bool ab_value)
		{
			if(b_live != ab_value)
			{
				b_live = ab_value;
				Message(ab_value ? "OnEnable" : "OnDisable", new object[0]);
			}
		}

		//calls a method of that name, private ones included; false when there is none
		internal bool Message(string as_method, object[] ao_args)
		{
			MethodInfo o_method = Find(GetType(), as_method, ao_args.Length);
			if(o_method == null)
			{
				return false;
			}
			try
			{
				object[] ao_pass = o_method.GetParameters().Length == 0 ? new object[0] : new object[] { ao_args.Length > 0 ? ao_args[0] : null };
				object o_result = o_method.Invoke(this, ao_pass);
				if(o_result is IEnumerator)
				{
					StartCoroutine((IEnumerator)o_result);
				}
			}
			catch(TargetInvocationException o_error)
			{
				Debug.LogException(o_error.InnerException);
			}
			return true;
		}

		static MethodInfo Find(Type at_type, string as_method, int ai_args)
		{
			string s_key = at_type.FullName + "." + as_method;
			MethodInfo[] ao_methods;
			if(!d_methods.TryGetValue(s_key, out ao_methods))
			{
				List<MethodInfo> l_found = new List<MethodInfo>();
				for(Type t_type = at_type; t_type != null && t_type != typeof(MonoBehaviour); t_type = t_type.BaseType)
				{
					foreach(MethodInfo o_method in t_type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if(o_method.Name == as_method && o_method.GetParameters().Length <= 1)
						{
							l_found.Add(o_method);
						}
					}
				}
				ao_methods = l_found.ToArray();
				d_methods[s_key] = ao_methods;
			}
			foreach(MethodInfo o_method in ao_methods)
			{
				if(o_method.GetParameters().Length == ai_args)
				{
					return o_method;
				}
			}
			return ao_methods.Length > 0 ? ao_methods[0] : null;
		}

		//the public fields, as Unity serializes them; references inside the copied hierarchy point at the copies
		internal override void CopyFrom(Component ao_source, Dictionary<object, object> ad_map)
		{
			base.CopyFrom(ao_source, ad_map);
			for(Type t_type = GetType(); t_type != typeof(MonoBehaviour); t_type = t_type.BaseType)
			{
				foreach(FieldInfo o_field in t_type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					o_field.SetValue(this, Remap(o_field.GetValue(ao_source), ad_map));
				}
			}
			useGUILayout = ((MonoBehaviour)ao_source).useGUILayout;
		}

		internal static object Remap(object ao_value, Dictionary<object, object> ad_map)
		{
			object o_mapped;
			if(ao_value == null)
			{
				return null;
			}
			if(ad_map.TryGetValue(ao_value, out o_mapped))
			{
				return o_mapped;
			}
			Array a_values = ao_value as Array;
			if(a_values != null)
			{
				Array a_copy = Array.CreateInstance(a_values.GetType().GetElementType(), a_values.Length);
				for(int i = 0; i < a_values.Length; i++)
				{
					a_copy.SetValue(Remap(a_values.GetValue(i), ad_map), i);
				}
				return a_copy;
			}
			return ao_value;
		}

		internal override void Gone()
		{
			base.Gone();
			l_routines.Clear();
			l_invokes.Clear();
		}
	}
}
