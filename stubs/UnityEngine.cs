// Stand-in for Unity's engine (UnityEngine).
using System.Reflection;
using KinematicCharacterController;
using UnityEngine.SceneManagement;
using static System.MathF;
using N = System.Numerics;
namespace UnityEngine;
public class Object
{
	public virtual string name { get; set; }
	public static GameObject Instantiate(GameObject o)
	{
		var c = new GameObject(o.name + "(Clone)") { On = false };
		// Only the components after the Transform are copied, member by member, and no child
		// objects are copied, so the clone starts at zero position and identity rotation; Unity
		// also copies the transform and the children.
		foreach (var p in o.Parts.Skip(1)) c.Add((Component)p.MemberwiseClone());
		c.SetActive(o.On);
		return c;
	}
	public static T FindObjectOfType<T>() => Engine.Active<T>().FirstOrDefault();
}
public class GameObject : Object
{
	internal List<Component> Parts = [];
	internal bool On = true;
	public Transform transform { get; }
	public GameObject(string name = null) { this.name = name; transform = AddComponent<Transform>(); Engine.Objects.Add(this); }
	/// <summary>
	/// Activation only triggers a first Awake; OnEnable and OnDisable never run, unlike Unity.
	/// </summary>
	public void SetActive(bool on) { On = on; Parts.ToList().ForEach(Wake); }
	public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
	public T GetComponent<T>() => Parts.OfType<T>().FirstOrDefault();
	internal Component Add(Component p)
	{
		p.gameObject = this;
		Parts.Add(p);
		Wake(p);
		return p;
	}
	void Wake(Component p)
	{
		if (On && p is Behaviour { Woken: false } b && (b.Woken = true)) b.Call("Awake");
	}
}
public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public bool TryGetComponent<T>(out T c) => (c = GetComponent<T>()) != null;
}
public class Transform : Component
{
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 forward => rotation * new Vector3(0, 0, 1);
	public Vector3 right => rotation * Vector3.right;
}
public class Behaviour : Component
{
	internal bool Woken, Started;
	/// <summary>
	/// A plain field, so changing it runs no OnEnable or OnDisable and does not stop an
	/// AudioSource, as Unity does.
	/// </summary>
	public bool enabled = true;
	internal void Call(string m, params object[] args) => GetType().GetMethod(m, Engine.Members)?.Invoke(this, args);
}
public class MonoBehaviour : Behaviour;
public class ScriptableObject : Object;
public class Camera : Behaviour { public float nearClipPlane = 0.3f; }
public class AudioListener : Behaviour;
public class Animator : Behaviour;
public static class Engine
{
	internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	internal static List<GameObject> Objects = [];
	internal static Queue<Action> Posted = new();
	public static void Tick(float dt)
	{
		// Each tick runs exactly one fixed step sized to the tick, while Unity keeps
		// fixedDeltaTime fixed and runs zero or more fixed steps per frame.
		Time.deltaTime = Time.unscaledDeltaTime = Time.fixedDeltaTime = dt;
		Time.time += dt;
		for (var n = Posted.Count; n > 0; n--) Posted.Dequeue()();
		SceneManager.Process();
		Each("FixedUpdate");
		if (KinematicCharacterSystem.Settings.AutoSimulation) KinematicCharacterSystem.Simulate(dt);
		if (Physics.simulationMode == SimulationMode.FixedUpdate) Physics.Simulate(dt);
		Each("Update");
		Each("LateUpdate");
	}
	internal static T[] Active<T>() => [.. Objects.Where(o => o.On).SelectMany(o => o.Parts).OfType<T>()];
	static void Each(string m)
	{
		foreach (var b in Active<Behaviour>().Where(b => b.enabled)) { if (!b.Started && (b.Started = true)) b.Call("Start"); b.Call(m); }
	}
}
public class AsyncOperation
{
	internal TaskCompletionSource Done = new();
	internal AsyncOperation(string scene, LoadSceneMode? mode) => SceneManager.Asked.Add((scene, mode, this));
	public System.Runtime.CompilerServices.ConfiguredTaskAwaitable.ConfiguredTaskAwaiter GetAwaiter() => Done.Task.ConfigureAwait(false).GetAwaiter();
}
public static class Time { public static float deltaTime, unscaledDeltaTime, fixedDeltaTime = 0.02f, time; }
public static class Debug { public static void Log(object m) => Console.WriteLine(m); }
public enum CursorLockMode { None, Locked }
public static class Cursor { public static CursorLockMode lockState; }
public class SerializeFieldAttribute : Attribute;
public class HeaderAttribute(string header) : Attribute;
public struct Vector2(float x, float y) { public float x = x, y = y; public static Vector2 zero => default; }
public struct Vector3(float x, float y, float z)
{
	public float x = x, y = y, z = z;
	public static Vector3 zero => default;
	public static Vector3 right => new(1, 0, 0);
	public float sqrMagnitude => Dot(this, this);
	public float magnitude => Sqrt(sqrMagnitude);
	public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
	public void Normalize() => this = normalized;
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
	public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public static Vector3 ProjectOnPlane(Vector3 v, Vector3 n) => v - n * (Dot(v, n) / Dot(n, n));
	public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}
public struct Quaternion
{
	N.Quaternion q;
	public static Quaternion identity => new() { q = N.Quaternion.Identity };
	public Vector3 eulerAngles => Euler(q.X, q.Y, q.Z, q.W);
	public static Quaternion Euler(float x, float y, float z) => new() { q = N.Quaternion.CreateFromYawPitchRoll(y * PI / 180, x * PI / 180, z * PI / 180) };
	public static Vector3 operator *(Quaternion r, Vector3 p) => Unity(N.Vector3.Transform(new(p.x, p.y, p.z), r.q));
	static Vector3 Unity(N.Vector3 v) => new(v.X, v.Y, v.Z);
	static Vector3 Euler(float x, float y, float z, float w) =>
		new(D(Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))), D(Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), D(Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
	static float D(float radians) => (radians * 180 / PI + 360) % 360;
}
public static class Mathf
{
	public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
	public static int Min(int a, int b) => Math.Min(a, b);
	public static float Max(float a, float b) => Math.Max(a, b);
	public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	public static float Log10(float f) => MathF.Log10(f);
}
public class Collider : Component { public bool isTrigger; }
public class SphereCollider : Collider { public float radius = 0.5f; }
public struct RaycastHit { public float distance; public Vector3 normal; }
public struct LayerMask
{
	int v;
	public static implicit operator int(LayerMask m) => m.v;
	public static implicit operator LayerMask(int v) => new() { v = v };
}
public enum QueryTriggerInteraction { Ignore = 1, Collide }
public enum SimulationMode { FixedUpdate, Script = 2 }
public static class Physics
{
	static HashSet<(SphereCollider, SphereCollider)> Touching = [];
	public static SimulationMode simulationMode;
	/// <summary>
	/// Here and in SphereCast, the layer mask is ignored and only sphere colliders are seen; Unity
	/// filters by mask and tests every collider shape.
	/// </summary>
	public static int OverlapSphereNonAlloc(Vector3 p, float r, Collider[] results, int mask, QueryTriggerInteraction q) =>
		Spheres(q).Where(s => Gap(s, p, r) < 0).Take(results.Length).Select((s, i) => results[i] = s).Count();
	public static bool ComputePenetration(Collider a, Vector3 pa, Quaternion ra, Collider b, Vector3 pb, Quaternion rb, out Vector3 dir, out float d)
	{
		dir = (pa - pb).normalized;
		return (d = ((SphereCollider)a).radius + ((SphereCollider)b).radius - Vector3.Distance(pa, pb)) > 0;
	}
	public static bool SphereCast(Vector3 o, float r, Vector3 dir, out RaycastHit hit, float max, int mask, QueryTriggerInteraction q)
	{
		hit = new() { distance = max };
		var found = false;
		foreach (var s in Spheres(q))
		{
			var v = o - s.transform.position;
			float e = r + s.radius, a = Vector3.Dot(v, dir), c = v.sqrMagnitude - e * e, d = -a - Sqrt(a * a - c);
			if (c > 0 && d >= 0 && d <= hit.distance) (hit, found) = (new() { distance = d, normal = (v + dir * d) / e }, true);
		}
		return found;
	}
	/// <summary>
	/// Only trigger enter and exit between spheres happen here, with no collisions, no
	/// OnTriggerStay and no Rigidbody needed, unlike Unity.
	/// </summary>
	public static void Simulate(float step)
	{
		var s = Engine.Active<SphereCollider>();
		var t = s.SelectMany((a, i) => s.Skip(i + 1).Where(b => (a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
			&& Gap(a, b.transform.position, b.radius) < 0).SelectMany(b => new[] { (a, b), (b, a) })).ToHashSet();
		Send(t.Except(Touching), "OnTriggerEnter");
		Send(Touching.Except(t), "OnTriggerExit");
		Touching = t;
	}
	static SphereCollider[] Spheres(QueryTriggerInteraction q) => [.. Engine.Active<SphereCollider>().Where(s => !s.isTrigger || q != QueryTriggerInteraction.Ignore)];
	static float Gap(SphereCollider s, Vector3 p, float r) => Vector3.Distance(s.transform.position, p) - s.radius - r;
	static void Send(IEnumerable<(SphereCollider, SphereCollider)> pairs, string m)
	{
		foreach (var (a, b) in pairs)
			foreach (var x in a.gameObject.Parts.OfType<MonoBehaviour>()) x.Call(m, b);
	}
}
public class AudioSource : Behaviour
{
	float end;
	public AudioClip clip;
	public bool loop;
	public Audio.AudioMixerGroup outputAudioMixerGroup;
	public bool isPlaying => Time.time < end;
	public void Play() => end = loop ? float.MaxValue : Time.time + clip.Length;
	public void Stop() => end = 0;
}
public class AudioClip : Object
{
	internal float Length;
	public static AudioClip Create(string name, int samples, int channels, int rate, bool stream) => new() { name = name, Length = (float)samples / rate };
}
