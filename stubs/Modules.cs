// Stand-in for the Unity engine's modules, not the engine: the members the scripts call and the
// host's controls. The math is handed on to System.Numerics, whose rotation order matches.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => ((N.Vector3)this).Length();
		public Vector3 normalized => N.Vector3.Normalize(this);

		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, Math.Clamp(t, 0, 1));

		public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
		public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
		public static Vector3 operator *(Vector3 a, float d) => N.Vector3.Multiply(a, d);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		N.Quaternion _value;

		Quaternion(N.Quaternion value)
		{
			_value = value;
		}

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

		public static Quaternion LookRotation(Vector3 forward)
		{
			float length = forward.magnitude;
			return length == 0 ? identity : new Quaternion(N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(forward.x, forward.z), -MathF.Asin(forward.y / length), 0));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a._value, b._value, Math.Clamp(t, 0, 1)));

		internal Quaternion Inverse() => new Quaternion(N.Quaternion.Inverse(_value));

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a._value * b._value);
		public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q._value);
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = MathF.PI / 180;

		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		static readonly bool[] _pressed = new bool[3], _down = new bool[3];
		static readonly Dictionary<string, float> _axes = new();
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button) => _down[button];
		public static float GetAxis(string axisName) => _axes.GetValueOrDefault(axisName);

		// The host's controls: a pressed button is down for the next frame only.
		public static void SetAxis(string axisName, float value) => _axes[axisName] = value;
		public static void PressMouseButton(int button) => _pressed[button] = true;

		internal static void NextFrame()
		{
			_pressed.CopyTo(_down, 0);
			Array.Clear(_pressed);
		}
	}

	public class Camera : Behaviour
	{
		// An 800 x 600 screen seen through a lens 90 degrees wide.
		public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = transform.position, direction = (transform.rotation * new Vector3((position.x - 400) / 400, (position.y - 300) / 400, 1)).normalized };
	}

	public static class Physics
	{
		// The floor, the plane y = 0 on the first layer, is all a ray can hit; a miss clears
		// hitInfo, as in the engine.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			float distance = -ray.origin.y / ray.direction.y;
			if ((layerMask & 1) == 0 || !(distance >= 0 && distance <= maxDistance))
			{
				hitInfo = default;
				return false;
			}
			hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance };
			return true;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class Collision
	{
		public Transform transform { get; internal set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		internal Vector3? _destination;

		public bool SetDestination(Vector3 target)
		{
			_destination = target;
			return true;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		// What played, for the host to show.
		public static readonly List<AudioClip> played = new();
		public AudioClip clip;

		public void Play() => played.Add(clip);
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public static class Application
	{
		public static bool hasQuit { get; private set; }

		public static void Quit() => hasQuit = true;
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene _active;
		internal static string _pending;

		// Raised once the old scene is gone, for the host to fill the new one.
		public static event Action<Scene> sceneLoaded;

		public static Scene GetActiveScene() => _active;

		public static void LoadScene(string sceneName) => _pending = sceneName;

		internal static void Loaded()
		{
			_active = new Scene { name = _pending };
			_pending = null;
			sceneLoaded?.Invoke(_active);
		}
	}
}
