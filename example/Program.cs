// Unity's part: scene and asset content, the first scene's object, the frame loop, the devices.
using System.Reflection;
using Code.Game.Cleaning.Player;
using Code.Game.Gameplay.Player;
using Code.Game.Gameplay.Player.Factory;
using Code.Game.OfficeGame.Location;
using Code.Game.TestingLevel;
using Code.Infrastructure.App;
using Code.Infrastructure.Audio;
using Code.OfficeGame.BattleMode.Actions.Player;
using Code.OfficeGame.Player;
using KinematicCharacterController;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// Register has to run first, so that the player template, the addressable assets and the scene
// builders exist before the bootstrapper is added on the next line.
Content.Register();
new GameObject().AddComponent<GameBootstrapper>();
// The first pass runs 10 frames without reading any input. After that, each line of standard input
// is one command, and the loop ends when input closes and ReadLine returns null.
for (var line = "10"; line != null; line = Console.ReadLine())
{
	var words = line.Split(' ');
	// A bare number advances that many frames at 1/60 s each, so "60" runs one second of game
	// time.
	if (int.TryParse(line, out int frames))
		for (int i = 0; i < frames; i++)
			Engine.Tick(1f / 60f);
	else if (line.StartsWith('-'))
		InputSystem.Cancel(line[1..]);
	else
		InputSystem.Perform(words[0], words.Length < 3 ? null : new Vector2(float.Parse(words[1]), float.Parse(words[2])));
	// After every command the program prints the player and camera state plus the cursor lock, and
	// the tests search this output.
	var player = Object.FindObjectOfType<PlayerMovementController>().transform;
	var camera = Object.FindObjectOfType<Camera>().transform;
	Console.WriteLine($"player {player.position} camera {camera.position} {camera.rotation.eulerAngles} {Cursor.lockState}");
}

public static class Content
{
	public static void Register()
	{
		var player = new GameObject("Player");
		// The template stays inactive, so it takes no part in frames itself.
		player.SetActive(false);
		player.AddComponent<SphereCollider>();
		player.AddComponent<KinematicCharacterMotor>();
		player.AddComponent<PlayerMovementController>();
		player.AddComponent<PlayerControlsProvider>();
		player.AddComponent<Animator>();
		player.AddComponent<PlayerAnimator>();
		player.AddComponent<PlayerTimelineActor>();
		player.AddComponent<PlayerLocationChecker>();
		Addressables.Add(new PlayerFactorySettings { playerPrefab = player }, nameof(PlayerFactorySettings));
		// These group names are the ones the audio code looks up by enum name.
		Addressables.Add(new AudioMixer("Master", "SFX", "Music", "UIFX"), nameof(AudioMixer));
		Addressables.Add(new AudioSourcePoolSettings { full3DSource = Source(), noBlendSource = Source() }, nameof(AudioSourcePoolSettings));
		// Each partition gets one config with one reference, which holds one clip per LOD level. A
		// clip is named partition plus level, for example "SFXDistant", and is one second of mono
		// audio: 44100 samples at 44100 Hz.
		foreach (var partition in Enum.GetValues<AudioPartition>())
		{
			var clips = Enum.GetNames<AudioLODLevel>().Select(level => AudioClip.Create(partition + level, 44100, 1, 44100, false));
			Addressables.Add(new AudioConfig { partition = partition, references = { new AudioReference { clips = clips.ToList() } } }, nameof(AudioConfig));
		}

		SceneManager.AddScene("Testing", () =>
		{
			var spawnPoint = new GameObject().transform;
			spawnPoint.position = new Vector3(0f, 0f, 2f);
			// The field is private, so reflection sets it. The spawn point (0, 0, 2) is the player
			// position the tests expect at the start.
			typeof(TestingLevelSceneInstaller).GetField("testingLevelData", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(new GameObject().AddComponent<TestingLevelSceneInstaller>(), new TestingLevelData { playerSpawnPoint = spawnPoint });
		});
		SceneManager.AddScene("FirstTestingSegment", () => Segment(LocationIDs.TestMiniOffice, 10f));
		SceneManager.AddScene("SecondTestingSegment", () => Segment(LocationIDs.TestOffice, -10f));
		SceneManager.AddScene("TestOffice", () => { });
	}

	private static GameObject Source() => new GameObject().AddComponent<AudioSource>().gameObject;

	/// <summary>
	/// A segment is a trigger sphere of radius 2 at z that carries the location, plus a solid
	/// sphere of radius 1 at twice z, which is 20 for the first segment or -20 for the second.
	/// </summary>
	private static void Segment(LocationIDs locationID, float z)
	{
		var segment = Sphere(z, 2f).gameObject.AddComponent<LocationSegment>();
		segment.locationID = locationID;
		segment.GetComponent<SphereCollider>().isTrigger = true;
		segment.gameObject.AddComponent<LocationSegmentTrigger>().segment = segment;
		Sphere(z * 2f, 1f);
	}

	private static SphereCollider Sphere(float z, float radius)
	{
		var sphere = new GameObject().AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.transform.position = new Vector3(0f, 0f, z);
		return sphere;
	}
}
