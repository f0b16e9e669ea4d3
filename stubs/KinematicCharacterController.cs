// Stand-in for KinematicCharacterController: motors move by their controller's velocity, without collision.
using UnityEngine;
namespace KinematicCharacterController;
public interface ICharacterController { void UpdateVelocity(ref Vector3 velocity, float dt); }
public class KCCSettings { public bool AutoSimulation = true, Interpolate = true; }
public class KinematicCharacterMotor : MonoBehaviour
{
	Vector3 velocity;
	public ICharacterController CharacterController;
	public void SetPositionAndRotation(Vector3 p, Quaternion r) => (transform.position, transform.rotation) = (p, r);
	internal void Simulate(float dt) { CharacterController?.UpdateVelocity(ref velocity, dt); transform.position += velocity * dt; }
}
public static class KinematicCharacterSystem
{
	public static KCCSettings Settings = new();
	/// <summary>
	/// Empty here, unlike the library, which creates its simulation system object if none exists.
	/// </summary>
	public static void EnsureCreation() { }
	public static void Simulate(float dt) { foreach (var m in Engine.Active<KinematicCharacterMotor>().Where(m => m.enabled)) m.Simulate(dt); }
}
