/*
 * Rebuilds the scene with Game.Build, or Scene.Clear for a bare mesh, then steps it with
 * Scene.Frame at Game.FrameTime. It checks the player, camera, ground, spawning, collecting,
 * scoring and time of day through public fields and the sound names the engine prints. Scene
 * objects, the input axis and Console output are static and shared, so each test rebuilds first,
 * and Run sets the axis on every call.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// Runs seconds / FrameTime frames, rounded, so 0.5 gives 30. A call that omits horizontal sets
	/// the axis back to 0.
	/// </summary>
	static void Run(float seconds, float horizontal = 0) {
		Input.SetAxis("Horizontal", horizontal);
		for(int i = 0; i < Math.Round(seconds / Game.FrameTime); i++) {
			Scene.Frame(Game.FrameTime);
		}
	}

	static string Output(float seconds) {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Run(seconds);
		return output.ToString();
	}

	static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f);

	[Fact]
	public void FlatShadingGivesEachTriangleItsOwnVerticesAndNormal() {
		Scene.Clear();
		Vector3[] corners = { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 1, 0) };
		int[] triangles = { 0, 1, 2, 0, 2, 3 };
		Mesh mesh = new Mesh { vertices = corners, triangles = triangles.ToArray() };
		GameObject quad = new GameObject("Quad");
		quad.AddComponent<MeshFilter>().mesh = mesh;
		quad.AddComponent<RecalculateTriangles>();
		Scene.Frame(Game.FrameTime);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, mesh.triangles);
		Assert.Equal(triangles.Select(i => corners[i]), mesh.vertices);
		for(int i = 0; i < 6; i++) {
			// Unshared vertices take only their own triangle's normal. Edges (0,0,1) and (1,0,1)
			// cross to (0,1,0), and edges (1,0,1) and (1,1,0) cross to (-1,1,1), which normalises
			// to ±0.57735.
			Near(i < 3 ? Vector3.up : new Vector3(-0.57735f, 0.57735f, 0.57735f), mesh.normals[i]);
		}
	}

	[Fact]
	public void PlayerGlidesAheadThenTurnsRightAndRolls() {
		Game.Build();
		PlayerMovement player = Find<PlayerMovement>("Player");
		Run(1);
		Near(new Vector3(0, 0, player.Speed), player.transform.position);
		Run(0.5f, 1);
		// Half a second at RotateSpeed 90 yaws at most 45°. A roll of up to Tilt 30° to the
		// negative side wraps into 330–359.
		Assert.InRange(player.transform.eulerAngles.y, 1, player.RotateSpeed * 0.5f);
		Assert.InRange(player.transform.eulerAngles.z, 360 - player.Tilt, 359);
	}

	[Fact]
	public void CameraSettlesBehindThePlayerFacingItsHeading() {
		Game.Build();
		PlayerMovement player = Find<PlayerMovement>("Player");
		CameraFollowPlayer camera = Find<CameraFollowPlayer>("Main Camera");
		Run(1, 1);
		player.Speed = 0;
		// With the player stopped, 3 s against SmoothTime 0.3 leaves about e^-20 of the gap, so
		// the camera ends at FollowOffset in the player's own frame.
		Run(3);
		Near(player.transform.TransformPoint(camera.FollowOffset), camera.transform.position);
		Assert.Equal(player.transform.eulerAngles.y, camera.transform.eulerAngles.y, 0.01);
	}

	[Fact]
	public void GroundKeepsItsHeightUnderThePlayer() {
		Game.Build();
		Transform ground = GameObject.Find("Ground").transform;
		float height = ground.position.y;
		Run(1, 1);
		Vector3 player = GameObject.Find("Player").transform.position;
		Assert.Equal(new Vector3(player.x, height, player.z), ground.position);
	}

	[Fact]
	public void WorldSpawnsPickupsOutOfViewThenStops() {
		Game.Build();
		Find<PlayerMovement>("Player").Speed = 0;
		WorldGenerator world = Find<WorldGenerator>("World");
		int generations = world.Generations;
		Run(generations * world.MaxDelay + 1);
		Transform[] pickups = Scene.Objects.Select(o => o.transform).Where(t => t.parent == world.transform).ToArray();
		Assert.Equal(generations, pickups.Length);
		foreach(Transform pickup in pickups) {
			Vector3 position = pickup.position;
			Assert.Equal(world.YOffset, position.y, 0.001);
			Assert.InRange(Vector3.Distance(position, new Vector3(0, world.YOffset, 0)), world.MinGenDist - 0.01f, world.MaxGenDist + 0.01f);
			// Atan2 gives the bearing from +z in radians, and × 360/π doubles it in degrees.
			// Exceeding 60 + 20 = 80 therefore means more than 40° off +z.
			Assert.True(Math.Abs(Math.Atan2(position.x, position.z) * 360 / Math.PI) > Camera.main.fieldOfView + world.FOVPadding - 0.01f);
			Assert.Equal(0, Math.IEEERemainder(pickup.eulerAngles.y, 60), 0.01);
		}
		Assert.Null(world.GetComponent<WorldGenerator>());

		Game.Build();
		Find<WorldGenerator>("World").Prefab = null;
		Assert.Contains("No prefab attached!", Output(5));
		Assert.DoesNotContain(Scene.Objects, o => o.GetComponent<SphereCollect>());
	}

	[Fact]
	public void PlayerCollectsOnlyWhatItReaches() {
		Game.Build();
		WorldGenerator world = Find<WorldGenerator>("World");
		world.Generations = 0;
		GameObject[] pickups = new GameObject[3];
		for(int i = 0; i < 3; i++) {
			pickups[i] = GameObject.Instantiate(world.Prefab);
			// Math.Sign puts the first pickup at (0,0,3) on the player's path and the others at x
			// = 10. With radii 1 + 1, the player moving along z touches only the first.
			pickups[i].transform.position = new Vector3(Math.Sign(i) * 10, 0, 3 + i);
			pickups[i].transform.parent = world.transform;
		}
		SphereCollect collect = world.Prefab.GetComponent<SphereCollect>();
		Assert.Contains("Sound: " + collect.PickupSound.name, Output(1));
		Assert.Equal(collect.Value, Find<ScoreManager>("World").Score);
		Assert.Equal(new[] { false, true, true }, pickups.Select(p => (bool)p));
	}

	[Fact]
	public void ReachingTheThresholdMovesTheHourOnWithItsClip() {
		Game.Build();
		ScoreManager score = Find<ScoreManager>("World");
		TimeController time = Find<TimeController>("Sun");
		Run(0.1f);
		float hour = time.Hour;
		score.Score = score.Threshold + 1;
		// Score 4 passes Threshold 3. The test expects the remainder 1 to be kept, the hour to
		// rise by TimeStep 3 (6 to 9), and clip 6 / 3 + 1 = 3, named hour 9.
		Assert.Contains("Sound: " + score.Clips[(int)(hour / score.TimeStep) + 1].name, Output(0.1f));
		Assert.Equal(1, score.Score);
		Assert.Equal(hour + score.TimeStep, time.Hour);

		// At hour 9 this keeps (9 + 3) / 3 = 4 clips. The next step's index 4 then lies past the
		// end, and the last clip is expected instead.
		score.Clips = score.Clips.Take((int)(time.Hour + score.TimeStep) / score.TimeStep).ToArray();
		score.Score = score.Threshold;
		Assert.Contains("Sound: " + score.Clips.Last().name, Output(0.1f));
	}

	static void AssertSky(TimeController time, Color sun, Color sky, float fog, float angle) {
		Assert.Equal(sun.ToString(), time.GetComponent<Light>().color.ToString());
		Assert.Equal(sky.ToString(), Camera.main.backgroundColor.ToString());
		Assert.Equal(Camera.main.backgroundColor, RenderSettings.fogColor);
		Assert.Equal(fog, RenderSettings.fogDensity, 0.0001);
		Assert.Equal(angle, time.transform.eulerAngles.y, 0.01);
	}

	[Fact]
	public void TimeOfDayMovesSunSkyFogAndSounds() {
		Game.Build();
		TimeController time = Find<TimeController>("Sun");
		Run(0.1f);
		// Hour 6 points the sun at 90° and hour 12 at 180°, 15° per hour. 1 / TransitionSpeed
		// seconds is the time allowed for the blend.
		AssertSky(time, time.MorningColor, time.SkyboxMorning, time.FogMorning, 90);
		time.SetHour(12);
		Run(1 / time.TransitionSpeed);
		AssertSky(time, time.MiddayColor, time.SkyboxMidday, time.FogMidday, 180);
		time.SetHour(27);
		Assert.Equal(3, time.Hour);

		foreach(int hour in new[] { 15, 18, 21, 22, 0, 3, 6, 9, 12 }) {
			time.SetHour(hour);
			// Birds play from 12 until before 18, and bells from 6 through 18 inclusive.
			Assert.Equal(hour >= 18 || hour < 12, time.BirdsSource.mute);
			Assert.Equal(hour > 18 || hour < 6, time.BellsSource.mute);
		}
		time.SetHour(21);
		Run(3);
		time.SetHour(24);
		Run(1);
		// 21 × 15 = 315. Moving on toward hour 24, the sun must stay between 315° and 360° rather
		// than swing back below 315°.
		Assert.InRange(time.transform.eulerAngles.y, 315, 360);
	}
}
