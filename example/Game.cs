// The start: builds the scene in code with placeholder art and runs the frame loop on typed lines.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game {
	/// <summary>
	/// Seconds per simulated frame. Main and the tests both step Scene.Frame by it, so 60 frames
	/// make one second of game time.
	/// </summary>
	public const float FrameTime = 1 / 60.0f;

	public static void Build() {
		// Empties the scene's objects and coroutines so that Build can run again, as each test
		// does, without the previous build's components still being framed.
		Scene.Clear();
		GameObject player = new GameObject("Player") { tag = "Player" };
		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.Speed = 5;
		movement.RotateSpeed = 90;
		movement.Tilt = 30;
		// The scene treats overlapping colliders as triggers, so with the pickup's radius of 1 the
		// player reaches a pickup when their centres come within 2 units.
		player.AddComponent<Collider>().radius = 1;

		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		CameraFollowPlayer follow = camera.AddComponent<CameraFollowPlayer>();
		follow.FollowOffset = new Vector3(0, 3, -8);
		follow.RotationOffset = new Vector3(10, 0, 0);
		follow.SmoothTime = 0.3f;
		follow.ZRotScale = 0.5f;
		follow.RotHorizOffset = 0.02f;

		GameObject sun = new GameObject("Sun") { tag = "Sun" };
		sun.AddComponent<Light>();
		TimeController time = sun.AddComponent<TimeController>();
		time.MorningColor = new Color(1, 0.8f, 0.6f);
		time.MiddayColor = new Color(1, 1, 0.95f);
		time.SunsetColor = new Color(1, 0.5f, 0.3f);
		time.MidnightColor = new Color(0.2f, 0.2f, 0.4f);
		time.SkyboxMorning = new Color(0.6f, 0.7f, 0.9f);
		time.SkyboxMidday = new Color(0.4f, 0.7f, 1);
		time.SkyboxSunset = new Color(0.9f, 0.5f, 0.4f);
		time.SkyboxMidnight = new Color(0.05f, 0.05f, 0.15f);
		time.FogMorning = 0.03f;
		time.FogMidday = 0.01f;
		time.FogSunset = 0.02f;
		time.FogMidnight = 0.05f;
		time.Hour = 6;
		// Three separate sources let each sound be muted on its own, and Status and the tests read
		// each mute flag.
		time.StringsSource = sun.AddComponent<AudioSource>();
		time.BirdsSource = sun.AddComponent<AudioSource>();
		time.BellsSource = sun.AddComponent<AudioSource>();

		new GameObject("SoundEffects").AddComponent<AudioSource>();

		GameObject ground = new GameObject("Ground");
		ground.transform.position = new Vector3(0, -1, 0);
		ground.AddComponent<MeshFilter>().mesh = Triangle();
		ground.AddComponent<RecalculateTriangles>();
		ground.AddComponent<WorldFollowPlayer>();

		GameObject pickup = new GameObject("Pickup");
		// The constructor registered the object in the scene. Taking it out leaves a template that
		// no frame starts, updates or tests for triggers, and that Status does not count. Copies
		// made with Instantiate register themselves as new objects.
		Scene.Objects.Remove(pickup);
		SphereCollect collect = pickup.AddComponent<SphereCollect>();
		collect.Value = 1;
		collect.PickupSound = new AudioClip { name = "pickup" };
		pickup.AddComponent<Collider>().radius = 1;
		pickup.AddComponent<MeshFilter>().mesh = Triangle();
		pickup.AddComponent<RecalculateTriangles>();

		GameObject world = new GameObject("World");
		WorldGenerator generator = world.AddComponent<WorldGenerator>();
		generator.Prefab = pickup;
		generator.Generations = 30;
		generator.MinGenDist = 6;
		generator.MaxGenDist = 15;
		generator.MinDelay = 0.5f;
		generator.MaxDelay = 2;
		generator.FOVPadding = 20;
		ScoreManager score = world.AddComponent<ScoreManager>();
		score.Threshold = 3;
		score.TimeStep = 3;
		// Eight clips named hour 0 to hour 21, one per 3-hour TimeStep. At hour 6, for example,
		// the tests expect index 6 / 3 + 1 = 3, named hour 9.
		score.Clips = Enumerable.Range(0, 8).Select(i => new AudioClip { name = "hour " + i * 3 }).ToArray();
	}

	/// <summary>
	/// Each call builds a fresh one-triangle mesh, so the ground and the pickup template do not
	/// share vertex arrays. Its edges (0,0,1) and (1,0,0) cross to (0,1,0), so it faces up.
	/// </summary>
	static Mesh Triangle() => new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 0) }, triangles = new[] { 0, 1, 2 } };

	public static void Main() {
		// Invariant culture makes float.TryParse accept 0.5 with a dot and makes Status print
		// dots, whatever the system locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Build();
		int frames = 0;
		string line;
		while((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length != 2 || !float.TryParse(words[0], out float horizontal) || !int.TryParse(words[1], out int count)) {
				Console.WriteLine("expected: <horizontal> <frames>, e.g. 0.5 60");
				continue;
			}
			// The axis keeps this value across lines until a later line sets another. So 0.5 60
			// steers at 0.5 for one second of frames and then prints one status line.
			Input.SetAxis("Horizontal", horizontal);
			for(int i = 0; i < count; i++) {
				Scene.Frame(FrameTime);
			}
			frames += count;
			Console.WriteLine(Status(frames));
		}
	}

	static string Status(int frames) {
		Transform player = GameObject.Find("Player").transform;
		TimeController time = GameObject.Find("Sun").GetComponent<TimeController>();
		Vector3[] pickups = Scene.Objects.Where(o => o.GetComponent<SphereCollect>() != null).Select(o => o.transform.position).ToArray();
		// Pickups are found by their SphereCollect among scene objects, so the removed template is
		// excluded. With none left, nearest reads none.
		string nearest = pickups.Length == 0 ? "none" : pickups.OrderBy(p => Vector3.Distance(p, player.position)).First().ToString();
		return $"frame {frames} player {player.position} heading {player.eulerAngles.y:F0} camera {Camera.main.transform.position}"
			+ $" ground {GameObject.Find("Ground").transform.position} score {GameObject.Find("World").GetComponent<ScoreManager>().Score}"
			+ $" hour {time.Hour} sun {time.GetComponent<Light>().color} sky {Camera.main.backgroundColor} fog {RenderSettings.fogDensity:F3}"
			+ $" muted strings {time.StringsSource.mute} birds {time.BirdsSource.mute} bells {time.BellsSource.mute} pickups {pickups.Length} nearest {nearest}";
	}
}
