// Stand-in for Unity's engine, not the engine: the touch screen, the orthographic camera's rays, box
// colliders hit by them, and GUI buttons. The host (the player or a test) feeds the touches and the
// button clicks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] a_touches = new Touch[0];

		public static int touchCount { get { return a_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])a_touches.Clone(); } }

		//the host's part: the touches on the screen from now on
		public static void Feed(params Touch[] touches)
		{
			a_touches = touches;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 aorigin, Vector3 adirection)
		{
			origin = aorigin;
			direction = adirection;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider.transform; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		float Unit
		{
			get { return orthographicSize * 2f / Screen.height; }
		}

		//straight ahead from the screen point (orthographic only)
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v_origin = transform.position + new Vector3((position.x - Screen.width / 2f) * Unit, (position.y - Screen.height / 2f) * Unit, 0f);
			return new Ray(v_origin, new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v_offset = position - transform.position;
			return new Vector3(Screen.width / 2f + v_offset.x / Unit, Screen.height / 2f + v_offset.y / Unit, v_offset.z);
		}

		internal override void CopyFrom(Component ao_source, Dictionary<object, object> ad_map)
		{
			base.CopyFrom(ao_source, ad_map);
			orthographicSize = ((Camera)ao_source).orthographicSize;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void CopyFrom(Component ao_source, Dictionary<object, object> ad_map)
		{
			BoxCollider o_source = (BoxCollider)ao_source;
			enabled = o_source.enabled;
			center = o_source.center;
			size = o_source.size;
		}

		//distance along the ray to the box, or -1 when it misses
		internal float Hit(Ray ao_ray)
		{
			Vector3 v_scale = transform.lossyScale;
			Vector3 v_center = transform.position + Vector3.Scale(v_scale, center);
			Vector3 v_half = Vector3.Scale(v_scale, size) / 2f;
			float f_near = float.NegativeInfinity;
			float f_far = float.PositiveInfinity;
			float[] af_origin = { ao_ray.origin.x, ao_ray.origin.y, ao_ray.origin.z };
			float[] af_dir = { ao_ray.direction.x, ao_ray.direction.y, ao_ray.direction.z };
			float[] af_min = { v_center.x - Math.Abs(v_half.x), v_center.y - Math.Abs(v_half.y), v_center.z - Math.Abs(v_half.z) };
			float[] af_max = { v_center.x + Math.Abs(v_half.x), v_center.y + Math.Abs(v_half.y), v_center.z + Math.Abs(v_half.z) };
			for(int i = 0; i < 3; i++)
			{
				if(af_dir[i] == 0)
				{
					if(af_origin[i] < af_min[i] || af_origin[i] > af_max[i])
					{
						return -1;
					}
					continue;
				}
				float f_a = (af_min[i] - af_origin[i]) / af_dir[i];
				float f_b = (af_max[i] - af_origin[i]) / af_dir[i];
				f_near = Math.Max(f_near, Math.Min(f_a, f_b));
				f_far = Math.Min(f_far, Math.Max(f_a, f_b));
			}
			if(f_far < Math.Max(f_near, 0))
			{
				return -1;
			}
			return Math.Max(f_near, 0);
		}
	}

	public static class Physics
	{
		//the nearest enabled box collider of an active object on the ray
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float f_best = float.PositiveInfinity;
			foreach(BoxCollider o_box in Object.FindObjectsOfType<BoxCollider>())
			{
				float f_distance = o_box.enabled ? o_box.Hit(ray) : -1;
				if(f_distance >= 0 && f_distance < f_best)
				{
					f_best = f_distance;
					hitInfo = new RaycastHit { collider = o_box, distance = f_distance, point = ray.origin + ray.direction * f_distance };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class GUI
	{
		static string s_clicked;

		//true once, in the frame after the host clicks the button of that text
		public static bool Button(Rect position, string text)
		{
			if(s_clicked == text)
			{
				s_clicked = null;
				return true;
			}
			return false;
		}

		//the host's part: a click on the button of that text in the coming frame
		public static void Click(string text)
		{
			s_clicked = text;
		}

		internal static void EndFrame()
		{
			s_clicked = null;
		}
	}
}
