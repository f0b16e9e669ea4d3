// Stand-in for Unity's scene management: a scene is an action that makes its objects; nothing is unloaded.
using Reflex.Core;
namespace UnityEngine.SceneManagement;
public enum LoadSceneMode { Single, Additive }
public struct Scene { public string name { get; internal set; } public bool isLoaded => SceneManager.Roots.ContainsKey(name); }
public static class SceneManager
{
	static Dictionary<string, Action> Setups = [];
	internal static List<(string, LoadSceneMode?, AsyncOperation)> Asked = [];
	internal static Dictionary<string, List<GameObject>> Roots = [];
	public static void AddScene(string name, Action setup) => Setups[name] = setup;
	/// <summary>
	/// Single mode loads like Additive here, while Unity unloads every other scene for it.
	/// </summary>
	public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) => new(name, mode);
	public static AsyncOperation UnloadSceneAsync(string name) => new(name, null);
	public static Scene GetSceneByName(string name) => new() { name = name };
	public static bool SetActiveScene(Scene s) => s.isLoaded;
	internal static void Process()
	{
		foreach (var (n, m, o) in Asked.ToArray())
		{
			Asked.RemoveAt(0);
			if (m != null) { var k = Engine.Objects.Count; Setups[n](); ReflexSceneManager.OnSceneLoaded(n, Roots[n] = Engine.Objects[k..]); }
			o.Done.SetResult();
		}
	}
}
