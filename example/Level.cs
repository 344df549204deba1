/*
 * The host's part of the engine: lays out one small level in code, as the editor's scene would,
 * holding every script of src/ where walking reaches it. Missing art is blank: empty textures and
 * named empty clips.
 */
using UnityEngine;

/// <summary>
/// Builds the scene by hand: each part is a GameObject from Make with its components added, and the
/// public fields keep the pieces that the host loop and the tests read or steer.
/// </summary>
public class Level
{
	public GameObject player;
	public Missions4 missions;
	/// <summary>
	/// Two slots, filled by Marker at indexes 0 and 1.
	/// </summary>
	public MissionStart[] markers = new MissionStart[2];
	public Badnik bot;
	public MyHud hud;
	public LevitationRing ring;
	public SpinningPlatform spinner;
	public MissionPlatform platform;
	public Mesh floor;

	public Level()
	{
		// layerNames is static and Engine.Clear leaves it alone, so the check keeps a second Level
		// from adding "Enemy" again; it becomes layer 1, after "Default".
		if (!LayerMask.layerNames.Contains("Enemy"))
			LayerMask.layerNames.Add("Enemy");

		player = Make("Player", 0, 0.5f, 0, null);
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		player.AddComponent<CharacterMotor>();
		player.AddComponent<FPSInputController>();

		GameObject m = Make("Missions", 0, 0, -5, null);
		m.AddComponent<AudioSource>().clip = Clip("music");
		missions = m.AddComponent<Missions4>();
		missions.beginMissionSound = Clip("begin");
		missions.winMissionSound = Clip("win");
		missions.winMissionSound2 = Clip("fanfare");
		missions.loseMissionSound = Clip("lose");
		foreach (string path in new[] { "ActivePath", "CompletePath" })
		{
			// Two templates, ActivePath and CompletePath, under Missions; the tests find their
			// copies by the name plus "(Clone)".
			GameObject trail = Make(path, 0, 0, -5, m.transform);
			trail.AddComponent<LineRenderer>();
			trail.AddComponent<DestroyOnCleanUp>();
		}
		GameObject end = Make("MissionEnd", 0, 0, 0, null);
		Trigger(end, 1);
		missions.missionEndPrefab = end.AddComponent<MissionEnd>();
		// Set inactive after being handed to Missions4 as its template; FindObjectsOfType skips
		// inactive objects, so the template itself gets no updates and its trigger sends no
		// messages.
		end.active = false;
		platform = Make("Platform", 10, 2, 30, m.transform).AddComponent<MissionPlatform>();
		platform.myLevel = 1;
		platform.moveY = -4;
		// Sparks is a child of the platform, at the same spot (10, 2, 30).
		platform.emitter = Make("Sparks", 10, 2, 30, platform.transform).AddComponent<ParticleEmitter>();

		ring = Make("LevitationRing", 0, 3, 40, null).AddComponent<LevitationRing>();
		ring.gameObject.AddComponent<ParticleAnimator>();
		Make("BeamPoint", 0, 10, 40, ring.transform);
		// Trigger returns the collider, so the LevitationZone lands on the Zone child, a trigger
		// sphere of radius 3 around (0, 0.5, 40).
		Trigger(Make("Zone", 0, 0.5f, 40, ring.transform), 3).gameObject.AddComponent<LevitationZone>();

		// Mission 1's marker stands at (0, 0.5, 8) and mission 2's at (-10, 0.5, 0); each returned
		// group holds the nodes of that path.
		Transform path1 = Marker(0, 0, 8), path2 = Marker(1, -10, 0);
		Node(path1, 0, 16);
		Node(path1, 0, 24);
		// This node at (8, 0.5, 24) is where the tests expect mission 1's path to end.
		Node(path1, 8, 24).forceEnd = true;
		Node(path2, -10, -8);
		Node(path2, -18, -8);

		GameObject creatures = Make("Creatures", 0, 0, 0, null);
		creatures.AddComponent<Creatures>();
		GameObject b = Make("Badnik", -15, 3, 20, creatures.transform);
		// Gives 1 here, the index of "Enemy" in layerNames.
		b.layer = LayerMask.NameToLayer("Enemy");
		Rigidbody body = b.AddComponent<Rigidbody>();
		body.drag = 2;
		// With drag 2 each physics step scales the velocity by 1 - 2 × 0.02 = 0.96, and nothing
		// pulls the bot down.
		body.useGravity = false;
		// A solid sphere of the default radius 0.5, not a trigger.
		b.AddComponent<Collider>();
		b.AddComponent<AudioSource>().clip = Clip("buzz");
		bot = b.AddComponent<Badnik>();
		bot.awakeSound = Clip("awake");
		bot.strikeSound = Clip("strike");
		bot.dieSound = Clip("die");
		bot.knockSound = Clip("knock");

		hud = Make("Hud", 0, 0, 0, null).AddComponent<MyHud>();
		hud.healthTexture = new Texture2D(32, 32) { name = "heart" };
		hud.healthRiskTexture = new Texture2D(32, 32) { name = "risk" };
		hud.fadeTexture = new Texture2D(1, 1) { name = "fade" };

		spinner = Make("Spinner", 8, 1, 0, null).AddComponent<SpinningPlatform>();
		Trigger(Make("WinZone", 0, 0.5f, -12, null), 1.5f).gameObject.AddComponent<WinZone>();

		GameObject ground = Make("Floor", 0, 0, 0, null);
		// A 40 by 40 square at y = 0 made of two triangles; it is kept in floor so the tests can
		// read the uv that GridUV gives it.
		floor = ground.AddComponent<MeshFilter>().mesh = new Mesh
		{
			vertices = new[] { new Vector3(-20, 0, -20), new Vector3(20, 0, -20), new Vector3(20, 0, 20), new Vector3(-20, 0, 20) },
			triangles = new[] { 0, 1, 2, 0, 2, 3 }
		};
		ground.AddComponent<GridUV>();
	}

	/// <summary>
	/// The position is set before the parent, and positions are world positions, so parenting never
	/// shifts the object.
	/// </summary>
	internal static GameObject Make(string name, float x, float y, float z, Transform parent)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		g.transform.parent = parent;
		return g;
	}

	/// <summary>A mission marker; returns the group that its path nodes go in.</summary>
	Transform Marker(int i, float x, float z)
	{
		// Named Mission1 or Mission2, and myNumber is likewise one more than the index.
		GameObject marker = Make("Mission" + (i + 1), x, 0.5f, z, null);
		Trigger(marker, 1);
		marker.AddComponent<AudioSource>();
		markers[i] = marker.AddComponent<MissionStart>();
		markers[i].myNumber = i + 1;
		// The node group is a separate root object at the marker's spot, not a child of the
		// marker.
		return Make("Path" + (i + 1), x, 0, z, null).transform;
	}

	internal static PathNode Node(Transform group, float x, float z)
	{
		return Make("Node", x, 0.5f, z, group).AddComponent<PathNode>();
	}

	static Collider Trigger(GameObject g, float radius)
	{
		// The trigger sphere is centred on the object's position with the given radius.
		Collider c = g.AddComponent<Collider>();
		c.radius = radius;
		c.isTrigger = true;
		return c;
	}

	static AudioClip Clip(string name)
	{
		// Holds no sound data, only a name, which AudioSource prints when it plays.
		return new AudioClip { name = name };
	}
}
