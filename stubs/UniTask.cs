// Stand-in for UniTask: task-likes over Task; Yield resumes in the next Engine.Tick.
using System.Runtime.CompilerServices;
using UnityEngine;
namespace Cysharp.Threading.Tasks;
[AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
public struct UniTask
{
	/// <summary>
	/// A default UniTask has no task, so awaiting it throws here, while in the library a default
	/// UniTask counts as completed.
	/// </summary>
	internal Task Task;
	public static UniTask CompletedTask => new() { Task = Task.CompletedTask };
	public ConfiguredTaskAwaitable.ConfiguredTaskAwaiter GetAwaiter() => Task.ConfigureAwait(false).GetAwaiter();
	public void Forget() => Task.Forget();
	public static UniTask<T> FromResult<T>(T v) => new() { Task = Task.FromResult(v) };
	public static YieldAwaitable Yield() => default;
	public static UniTask WhenAll(params UniTask[] all) => new() { Task = Task.WhenAll(all.Select(t => t.Task)) };
}
/// <summary>
/// No async method builder is attached, so async methods cannot return UniTask&lt;T&gt; here as
/// they can in the library; only FromResult makes one.
/// </summary>
public struct UniTask<T>
{
	internal Task<T> Task;
	public ConfiguredTaskAwaitable<T>.ConfiguredTaskAwaiter GetAwaiter() => Task.ConfigureAwait(false).GetAwaiter();
}
[AsyncMethodBuilder(typeof(UniTaskVoidMethodBuilder))]
public struct UniTaskVoid { internal Task Task; public void Forget() => Task.Forget(); }
public struct YieldAwaitable : INotifyCompletion
{
	public bool IsCompleted => false;
	public YieldAwaitable GetAwaiter() => this;
	public void GetResult() { }
	public void OnCompleted(Action a) => Engine.Posted.Enqueue(a);
}
public static class UniTaskExtensions
{
	public static UniTask AsUniTask(this Task t) => new() { Task = t };
	internal static void Forget(this Task t) => t.ContinueWith(f => Debug.Log(f.Exception), TaskContinuationOptions.OnlyOnFaulted);
}
public struct UniTaskMethodBuilder
{
	AsyncTaskMethodBuilder b;
	public static UniTaskMethodBuilder Create() => default;
	public UniTask Task => new() { Task = b.Task };
	public void SetResult() => b.SetResult();
	public void SetException(Exception e) => b.SetException(e);
	public void SetStateMachine(IAsyncStateMachine m) => b.SetStateMachine(m);
	public void Start<M>(ref M m) where M : IAsyncStateMachine => b.Start(ref m);
	public void AwaitOnCompleted<A, M>(ref A a, ref M m) where A : INotifyCompletion where M : IAsyncStateMachine => b.AwaitOnCompleted(ref a, ref m);
	public void AwaitUnsafeOnCompleted<A, M>(ref A a, ref M m) where A : ICriticalNotifyCompletion where M : IAsyncStateMachine => b.AwaitUnsafeOnCompleted(ref a, ref m);
}
public struct UniTaskVoidMethodBuilder
{
	AsyncTaskMethodBuilder b;
	public static UniTaskVoidMethodBuilder Create() => default;
	public UniTaskVoid Task => new() { Task = b.Task };
	public void SetResult() => b.SetResult();
	public void SetException(Exception e) => b.SetException(e);
	public void SetStateMachine(IAsyncStateMachine m) => b.SetStateMachine(m);
	public void Start<M>(ref M m) where M : IAsyncStateMachine => b.Start(ref m);
	public void AwaitOnCompleted<A, M>(ref A a, ref M m) where A : INotifyCompletion where M : IAsyncStateMachine => b.AwaitOnCompleted(ref a, ref m);
	public void AwaitUnsafeOnCompleted<A, M>(ref A a, ref M m) where A : ICriticalNotifyCompletion where M : IAsyncStateMachine => b.AwaitUnsafeOnCompleted(ref a, ref m);
}
