// Stand-in for Reflex's containers, their builder and the scene scope.
using UnityEngine;
namespace Reflex.Core;
public class Container
{
	internal Container Parent;
	internal Dictionary<Type, object> Values = [];
	public T Resolve<T>() => (T)Resolve(typeof(T));
	/// <summary>
	/// A type registered nowhere up the chain fails on the null parent in this stub, unlike Reflex,
	/// which throws its own resolution error.
	/// </summary>
	public object Resolve(Type t) => Values.TryGetValue(t, out var v) ? v : Parent.Resolve(t);
}
public class ContainerBuilder
{
	Container c = new();
	public event Action<Container> OnContainerBuilt;
	public void SetParent(Container p) => c.Parent = p;
	public void RegisterValue(object v, Type[] contractTypes = null) => Array.ForEach(contractTypes ?? [v.GetType()], t => c.Values[t] = v);
	public Container Build() { OnContainerBuilt?.Invoke(c); return c; }
}
public interface IInstaller { void InstallBindings(ContainerBuilder builder); }
public static class ReflexSceneManager
{
	static Dictionary<string, Action<ContainerBuilder>> PreInstalls = [];
	public static void PreInstallScene(UnityEngine.SceneManagement.Scene s, Action<ContainerBuilder> install) => PreInstalls[s.name] = install;
	internal static void OnSceneLoaded(string name, List<GameObject> roots)
	{
		var b = new ContainerBuilder();
		if (PreInstalls.Remove(name, out var p)) p(b);
		foreach (var i in roots.SelectMany(r => r.Parts).OfType<IInstaller>()) i.InstallBindings(b);
		var c = b.Build();
		roots.ForEach(r => Injectors.GameObjectInjector.InjectRecursive(r, c));
	}
}
