// Stand-in for Unity's Input System: the host performs and cancels actions by "Map/Action".
namespace UnityEngine.InputSystem;
public class InputActionMap
{
	internal bool On;
	List<InputAction> a = [];
	public InputActionMap(string name) => InputSystem.Maps.Add((this, name));
	public IReadOnlyList<InputAction> actions => a;
	/// <summary>
	/// The binding is ignored in this stub, unlike Unity, which binds the action to that control
	/// path.
	/// </summary>
	public InputAction AddAction(string name, string binding) { a.Add(new(name)); return a[^1]; }
	public void Enable() => On = true;
	public void Disable() => On = false;
}
public class InputAction(string name)
{
	internal string Name = name;
	public event Action<CallbackContext> performed, canceled;
	internal void Fire(bool on, object v) => (on ? performed : canceled)?.Invoke(new() { Value = v });
	public struct CallbackContext { internal object Value; public T ReadValue<T>() where T : struct => (T)Value; }
}
public static class InputSystem
{
	internal static List<(InputActionMap Map, string Name)> Maps = [];
	public static void Perform(string path, object v = null) => Fire(path, true, v);
	public static void Cancel(string path) => Fire(path, false, null);
	static void Fire(string path, bool on, object v)
	{
		foreach (var (m, n) in Maps.Where(m => m.Map.On).ToArray())
			foreach (var a in m.actions.Where(a => $"{n}/{a.Name}" == path)) a.Fire(on, v);
	}
}
