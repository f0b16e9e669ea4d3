// Stand-ins for Unity's Addressables and mixer, Reflex's injection, ObservableCollections, Tremble.
using R3;
using UnityEngine;
namespace UnityEngine.AddressableAssets
{
	public class AssetReference(string key) { internal string Key = key; }
	public static class Addressables
	{
		static List<(object Asset, string Key)> Catalog = [];
		public static void Add(object asset, params string[] keys) => Catalog.AddRange(keys.Select(k => (asset, k)));
		/// <summary>
		/// A missing key throws at the call here, while Addressables instead returns a handle that
		/// fails.
		/// </summary>
		public static Task<T> LoadAssetAsync<T>(object key) => Task.FromResult(Find<T>(key).First());
		public static Task<IList<T>> LoadAssetsAsync<T>(object key) => Task.FromResult<IList<T>>(Find<T>(key));
		static List<T> Find<T>(object key) => [.. Catalog.Where(e => Equals(e.Key, (key as AssetReference)?.Key ?? key)).Select(e => e.Asset).OfType<T>()];
	}
}
namespace UnityEngine.Audio
{
	public class AudioMixer(params string[] groups) : Object
	{
		Dictionary<string, float> values = [];
		AudioMixerGroup[] groups = [.. groups.Select(n => new AudioMixerGroup { name = n })];
		public bool SetFloat(string name, float v) { values[name] = v; return true; }
		public bool GetFloat(string name, out float v) => values.TryGetValue(name, out v);
		public AudioMixerGroup[] FindMatchingGroups(string path) => [.. groups.Where(g => g.name.StartsWith(path))];
	}
	public class AudioMixerGroup : Object;
}
namespace Reflex.Attributes { public class InjectAttribute : Attribute; }
namespace Reflex.Injectors
{
	public static class GameObjectInjector
	{
		/// <summary>
		/// Only fields on the object's own components are injected here; Reflex also covers child
		/// objects and marked properties and methods.
		/// </summary>
		public static void InjectRecursive(GameObject o, Core.Container c)
		{
			foreach (var p in o.Parts)
				foreach (var f in p.GetType().GetFields(Engine.Members))
					if (f.IsDefined(typeof(Attributes.InjectAttribute), true)) f.SetValue(p, c.Resolve(f.FieldType));
		}
	}
}
namespace ObservableCollections
{
	public struct DictionaryAddEvent<TKey, TValue>(TKey key) { public TKey Key = key; }
	public class ObservableDictionary<TKey, TValue>
	{
		Dictionary<TKey, TValue> items = [];
		Subject<DictionaryAddEvent<TKey, TValue>> added = new();
		public TValue this[TKey key] => items[key];
		public void Add(TKey key, TValue v) { items.Add(key, v); added.OnNext(new(key)); }
		public bool Remove(TKey key) => items.Remove(key);
		public Observable<DictionaryAddEvent<TKey, TValue>> ObserveDictionaryAdd() => added;
	}
}
namespace TinyGoose.Tremble { public class PrefabEntityAttribute : Attribute; }
