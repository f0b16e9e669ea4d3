/*
 * Tests the game end to end by starting the Example program as a child process with scripted input
 * and checking what it prints. Other tests run parts in process on the same content that Program
 * registers. Each InlineData input is a set of command lines joined by '|'. Because the program
 * prints positions after every line, the expected strings are fragments of that log. The
 * in-process tests share static engine state and advance it with Run at 60 frames per second.
 */
using System.Diagnostics;
using Code.Game.OfficeGame.Entities;
using Code.Game.OfficeGame.Location;
using Code.Infrastructure.Audio;
using Code.Infrastructure.SceneLoader;
using Cysharp.Threading.Tasks;
using KinematicCharacterController;
using Reflex.Core;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Registers the content once, before any test in the class runs.
	/// </summary>
	static GameTests() => Content.Register();

	private static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Tick(1f / 60f);
	}

	/// <summary>
	/// Empty input ends the program after its first 10 frames, so the first case checks the
	/// starting scene, the spawn point and the locked cursor. A step such as "OpenMovement/Movement
	/// 0 1|60" holds forward for 60 frames.
	/// </summary>
	[Theory]
	[InlineData("", "Testing\nplayer (0.00, 0.00, 2.00)", "Locked")]
	[InlineData("OpenMovement/Watchment 900 -9000|1|-OpenMovement/Watchment|OpenMovement/Movement 0 1|60|-OpenMovement/Movement|60",
		"(4.92, 0.00, 2.00)", "(5.00, 0.00, 2.00)", "(80.00, 90")]
	[InlineData("OpenMovement/Movement 0 1|30|Debug/ToggleBattleMode|60|OpenMovement/Movement 1 0|60|Debug/ToggleBattleMode|2|OpenMovement/Movement 0 -1|330",
		"BattleState\nplayer (0.00, 0.00, 4.50)", "Exited TestMiniOffice\nplayer (0.00, 0.00, 14.50)", "Testing\nplayer (0.00, 0.00, 14.50)", "Entered TestOffice\nExited TestOffice")]
	[InlineData("Debug/ToggleBattleMode|BattleMode/Movement 0 -1|30|120|BattleMode/Watchment 300 0|1|-BattleMode/Watchment|15",
		"camera (0.00, 0.00, -6.00)", "(0.00, 0.00, -18.74)", "(-1.83, 0.00, -20.66) (0.00, 30")]
	public void PlaysFromTheStart(string input, params string[] expected)
	{
		var game = Process.Start(new ProcessStartInfo(AppContext.BaseDirectory + "Example") { RedirectStandardInput = true, RedirectStandardOutput = true });
		game.StandardInput.Write(input.Replace('|', '\n'));
		// Closing input makes the child's ReadLine return null, so its loop ends and ReadToEnd can
		// return.
		game.StandardInput.Close();
		var output = game.StandardOutput.ReadToEnd();
		// Each expected string is matched as a substring anywhere in the output; their order is
		// not checked.
		Assert.All(expected, line => Assert.Contains(line, output));
	}

	[Fact]
	public void PlacesThePlayerAtTheLastLocation()
	{
		var motor = new GameObject().AddComponent<KinematicCharacterMotor>();
		motor.transform.position = Vector3.right;
		// The motor starts at (1, 0, 0). One frame later, TestOffice is expected to be loaded and
		// the motor to be at the origin.
		new PlayerLocationManager(new SceneLoader(new ContainerBuilder().Build()), motor);
		Run(1);
		Assert.True(SceneManager.GetSceneByName("TestOffice").isLoaded);
		Assert.Equal(Vector3.zero, motor.transform.position);
	}

	[Fact]
	public void InteractsWithAnEntity()
	{
		var log = new StringWriter();
		Console.SetOut(log);
		new GameObject().AddComponent<TestInteractableEntity>().Interact();
		Assert.Equal("Interaction\n", log.ToString());
	}

	[Fact]
	public void PlaysSoundsAndMovesMixerParameters()
	{
		var factory = new AudioFactory();
		var pool = new AudioSourcePool();
		var audio = new AudioService(factory, pool);
		UniTask.WhenAll(factory.LoadConfigs(), pool.LoadConfigs(), audio.LoadMixerAsset(), factory.LoadAudioClips(AudioPartition.SFX));
		var source = pool.GetSource(AudioSourceType.Full3D);
		pool.ReleaseSource(source);
		audio.SetAudioListener(new GameObject().AddComponent<AudioListener>());
		audio.PlayOneShot(AudioPartition.SFX, 0, AudioGroupType.SFX, new Vector3(25f, 0f, 0f), AudioSourceType.Full3D, null, true);
		// The pool hands back the Full3D source that was just released. A listener at the origin,
		// 25 units from the sound, selects the Distant clip.
		Assert.Equal("SFXDistant SFX", source.clip.name + " " + source.outputAudioMixerGroup.name);
		// 62 frames outlast the one-second clip, so the one-shot stops and the source returns to
		// the pool.
		Run(62);
		Assert.Same(source, pool.GetSource(AudioSourceType.Full3D));
		((IAudioService)audio).PlayRepeatedly(AudioPartition.SFX, 0, AudioGroupType.Music);
		var cancellation = new CancellationTokenSource();
		audio.PlayRepeatedly(AudioPartition.SFX, 0, AudioGroupType.Music, Vector3.zero, AudioSourceType.Full3D, source, cancellation);
		// The fade to 0.1 (-20 dB) takes one second. Its callback then starts a one-second fade
		// toward 0 dB on the music token.
		audio.ChangeGroupVolume(AudioGroupType.Music, 0.1f, 1f, () => audio.ApplyParameter("MusicVolume", 0f, 1f, null, cancellation), null);
		Run(91);
		Assert.True(source.isPlaying);
		// This cancels the token stored at 452, which stops the looped source and the second fade
		// about half a second in, so MusicVolume sits near -10 dB.
		audio.CancelMusic(AudioPartition.SFX, 0);
		Run(30);
		Assert.True(!source.isPlaying && pool.GetSource(AudioSourceType.NoBlend).loop && Addressables.LoadAssetAsync<AudioMixer>("AudioMixer").Result.GetFloat("MusicVolume", out float volume) && volume > -12f && volume < -8f);
	}
}
