/*
 * Each test lays out the example's level anew and runs its frames. The scripts keep statics, so
 * the tests run one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a fresh Level, steers it by moving the player or setting input, runs frames and
/// checks positions, health, draws and the printed lines.
/// </summary>
public class LevelTests
{
	readonly Level level;
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// end1 is the forceEnd node of path 1, and inSight is a spot from which the tests expect the
	/// bot to wake.
	/// </summary>
	readonly Vector3 marker1, marker2, end1 = new Vector3(8, 0.5f, 24), inSight = new Vector3(0, 0.5f, 12);

	public LevelTests()
	{
		// Wipes the last test's scene, coroutines, input and quit flag; MissionStart's static node
		// list needs its own reset.
		Engine.Clear();
		MissionStart.availableNodes = null;
		// Everything printed, including the "sound: name" lines of AudioSource, goes to output,
		// where Count reads it.
		System.Console.SetOut(output);
		level = new Level();
		marker1 = Pos(level.markers[0]);
		marker2 = Pos(level.markers[1]);
	}

	Vector3 Player
	{
		get { return level.player.transform.position; }
	}

	static Vector3 Pos(Component c)
	{
		return c.transform.position;
	}

	/// <summary>
	/// Moves the player straight onto the spot, so the physics step of the next frame sends any
	/// trigger enter messages.
	/// </summary>
	void Touch(Vector3 at, int frames = 1)
	{
		level.player.transform.position = at;
		Engine.Run(frames);
	}

	int Count(string line)
	{
		// Counts whole printed lines only; TrimEnd drops the carriage return that a Windows line
		// end leaves after the split.
		return output.ToString().Split('\n').Count(l => l.TrimEnd() == line);
	}

	static LineRenderer[] Trails(string template)
	{
		// FindObjectsOfType skips inactive and destroyed objects, so only live trail copies count.
		return Object.FindObjectsOfType(typeof(LineRenderer)).Cast<LineRenderer>().Where(t => t.name == template + "(Clone)").ToArray();
	}

	MissionEnd End(int mission)
	{
		// Throws if the marker has no MissionEnd copy as a child.
		return (MissionEnd)level.markers[mission].transform.Find("MissionEnd(Clone)").GetComponent(typeof(MissionEnd));
	}

	[Fact]
	public void PlayerWalksAndJumpsFromTheInput()
	{
		Input.axes["Vertical"] = 1;
		Engine.Run(50);
		// 50 frames × 0.02 s × 6 units/s = 6 units along z.
		Assert.InRange(Player.z, 5.5f, 6.5f);
		Input.axes["Vertical"] = 0;
		Input.axes["Jump"] = 1;
		Engine.Run(10);
		Input.axes["Jump"] = 0;
		// The jump starts at 8 units/s and loses 0.4 each frame, so after 10 frames y is about 0.5
		// + 0.16 + 1.08 = 1.74.
		Assert.True(Player.y > 1);
		Engine.Run(60);
		// 60 more frames are enough to rise to the peak and land; Move holds the player at the
		// floor, at y = radius 0.5.
		Assert.Equal(0.5f, Player.y);
	}

	[Fact]
	public void MissionsChainTheNearestFreeNodesOfTheFirstNodesGroupUpToAForceEnd()
	{
		Transform path1 = level.markers[0].transform, path2 = level.markers[1].transform;
		PathNode[] nodes = Object.FindObjectsOfType(typeof(PathNode)).Cast<PathNode>().ToArray();
		// Nearer than the next node but of another group, past path 1's forceEnd, and 32 units on from path 2's end
		Level.Node(Level.Make("Stray", 0, 0, 0, null).transform, 0, 20);
		Level.Node(nodes[0].transform.parent, 12, 24);
		Level.Node(nodes[4].transform.parent, -18, -40);
		// One frame runs Awake and Start, after which the extra nodes are gone from both groups.
		Engine.Run(1);
		Transform[] Nodes(Transform group) => Object.FindObjectsOfType(typeof(PathNode)).Select(n => ((PathNode)n).transform).Where(n => n.parent == group).ToArray();
		Assert.Equal(new[] { new Vector3(0, 0.5f, 16), new Vector3(0, 0.5f, 24), end1 }, Nodes(path1).Select(n => n.position));
		Assert.Equal(new[] { new Vector3(-10, 0.5f, -8), new Vector3(-18, 0.5f, -8) }, Nodes(path2).Select(n => n.position));
		Assert.Equal(end1, Pos(End(0)));
		// The end copy waits at the last node and stays inactive until its mission starts.
		Assert.False(End(0).gameObject.active);
	}

	[Fact]
	public void TouchingAMarkerStartsItsMissionWithTrailsToItsEnd()
	{
		Touch(marker1);
		Assert.True(level.missions.WorldIsActive());
		Assert.Equal(5, level.missions.GetHealth());
		Assert.True(level.missions.audio.isPlaying);
		LineRenderer[] trails = Trails("ActivePath");
		Assert.Equal(new[] { marker1, new Vector3(0, 0.5f, 16), new Vector3(0, 0.5f, 24) }, trails.Select(t => t.positions[0]));
		Assert.Equal(end1, trails[2].positions[1]);
		Assert.True(End(0).gameObject.active);
	}

	[Fact]
	public void MarkersAnswerThePlayerOnlyAndASecondMarkerEndsTheFirstMission()
	{
		Engine.Run(1);
		// The bot standing on the marker must not start a mission.
		level.bot.transform.position = marker1;
		Engine.Run(1);
		Assert.False(level.missions.WorldIsActive());

		Touch(marker1);
		// Stepping away between the touches makes the second one a fresh enter, which must still
		// not start a second mission.
		Touch(inSight);
		Touch(marker1);
		Assert.Equal(1, Count("Starting new mission"));
		Assert.Equal(3, Trails("ActivePath").Length);

		// Mission 2's path has two nodes, so two trails; the music is heard once over both
		// missions.
		Touch(marker2);
		Assert.Equal(1, Count("Ending mission"));
		Assert.Equal(2, Trails("ActivePath").Length);
		Assert.False(End(0).gameObject.active);
		Assert.True(End(1).gameObject.active);
		Assert.Equal(1, Count("sound: music"));
	}

	[Fact]
	public void WinningAMissionPowersTheRingRaisesItsPlatformAndDrawsThePathToTheBeam()
	{
		Touch(marker1);
		Touch(end1);
		Assert.Equal(1, Count("mission completed!"));
		Assert.False(level.missions.WorldIsActive());
		// The product is 1 only when each sound was printed exactly once.
		Assert.Equal(1, Count("sound: win") * Count("sound: fanfare"));
		Assert.Equal(0.475f, Ring()[2].a, 4);
		LineRenderer[] path = Trails("CompletePath");
		Assert.Equal(4, path.Length);
		Assert.Equal(new Vector3(0, 10, 40), path[3].positions[1]);
		// Just after the win the platform is at 2 + moveY = -2; 120 frames later it is back at 2,
		// and a frame after that the sparks stop.
		Assert.Equal(-2, Pos(level.platform).y, 4);
		Assert.True(level.platform.emitter.emit);
		Engine.Run(120);
		Assert.Equal(2, Pos(level.platform).y, 4);
		Engine.Run(1);
		Assert.False(level.platform.emitter.emit);
	}

	[Fact]
	public void AMissionIsWonOnce()
	{
		Touch(marker1);
		Touch(end1);
		Touch(marker1);
		Touch(end1);
		Assert.Equal(1, Count("you have already won this mission."));
		Assert.Equal(1, Count("mission completed!"));
		// The ring's middle alpha is still 0.475 after the second win.
		Assert.Equal(0.475f, Ring()[2].a, 4);
	}

	[Fact]
	public void AWokenBotLeavesASleepingCopyFliesAtThePlayerAndStrikes()
	{
		Touch(marker1);
		Touch(inSight);
		Assert.Equal(1, Count("sound: awake"));
		// The copy sleeps, inactive, at the bot's starting spot.
		Assert.False(level.bot.clone.gameObject.active);
		Assert.Equal(new Vector3(-15, 3, 20), Pos(level.bot.clone));
		// 300 frames are 6 s; each strike costs one point of health, so strikes and health add up
		// to 5.
		Engine.Run(300);
		int strikes = Count("sound: strike");
		Assert.InRange(strikes, 2, 4);
		Assert.Equal(5 - strikes, level.missions.GetHealth());
		Assert.InRange(Vector3.Distance(Pos(level.bot), Player), 0, 5);
		Assert.InRange(Count("sound: buzz"), strikes, strikes + 1);
	}

	[Fact]
	public void BotsKnockAudiblyOnlyOnStrongHitsAgainstOtherThings()
	{
		Engine.Run(1);
		Rigidbody body = level.bot.rigidbody;
		body.velocity = new Vector3(1, 0, 0);
		// The wall sits where the bot is, so a speed of 1 gives a collision that is only logged.
		Level.Make("Wall", -15, 3, 20, null).AddComponent<Collider>();
		Engine.Run(1);
		Assert.Equal(1, Count("Minor collision, no sound."));
		Assert.Equal(0, Count("sound: knock"));

		body.velocity = new Vector3(3, 0, 0);
		level.player.transform.position = Pos(body);
		// The player, an Enemy-layer object and a rock all overlap the bot at a speed of 3; only
		// one knock may sound, and no new minor line may appear.
		Level.Make("Bot", -15, 3, 20, null).AddComponent<Collider>().gameObject.layer = LayerMask.NameToLayer("Enemy");
		Level.Make("Rock", -15, 3, 20, null).AddComponent<Collider>();
		Engine.Run(1);
		Assert.Equal(1, Count("Minor collision, no sound."));
		Assert.Equal(1, Count("sound: knock"));
	}

	[Fact]
	public void HealthHealsDuringAMission()
	{
		Touch(marker1);
		level.missions.TakeDamage(1);
		// 95 frames are 1.9 s, so the lost point is not back yet, but it is back by frame 105, at
		// 2.1 s.
		Engine.Run(95);
		Assert.Equal(4, level.missions.GetHealth());
		Engine.Run(10);
		Assert.Equal(5, level.missions.GetHealth());
	}

	[Fact]
	public void DangerHoldsHealingBackAndNoHealthLosesTheMission()
	{
		Touch(marker1);
		level.missions.TakeDamage(1);
		for (int i = 0; i < 150; i++)
		{
			// Calling UnderAttack every frame for 150 frames (3 s) keeps health at 4.
			level.missions.UnderAttack();
			Engine.Run(1);
		}
		Assert.Equal(4, level.missions.GetHealth());
		// 4 more damage takes health to 0, which at once ends the mission, stops the music and
		// plays the lose sound.
		level.missions.TakeDamage(4);
		Assert.False(level.missions.WorldIsActive());
		Assert.False(level.missions.audio.isPlaying);
		Assert.Equal(1, Count("sound: lose"));
	}

	[Fact]
	public void EndingAMissionCleansUpAndWokenBotsDieWhileTheirCopiesWake()
	{
		Touch(marker1);
		Touch(inSight, 5);
		level.missions.TakeDamage(5);
		Engine.Run(1);
		Assert.Empty(Trails("ActivePath"));
		Assert.False(End(0).gameObject.active);
		Assert.Equal(1, Count("sound: die"));
		Assert.True(level.bot.clone.gameObject.active);
		float y = Pos(level.bot).y;
		// The woken bot sinks for 14 s and is destroyed within 60 more frames; its clone field can
		// still be read after that.
		Engine.Run(700);
		Assert.True(Pos(level.bot).y < y - 1);
		Engine.Run(60);
		// == with null is true for a destroyed object even though the reference is still set.
		Assert.True(level.bot == null);
		Assert.Equal(new Vector3(-15, 3, 20), Pos(level.bot.clone));
	}

	[Fact]
	public void HudDrawsAHeartPerHealthPointAndFades()
	{
		Touch(marker1);
		// The five hearts alternate right and left of x = 384 in steps of 64, all at y = 426.
		Assert.Equal(new[] { 384f, 448, 320, 512, 256 }, GUI.draws.Select(d => d.position.xMin));
		Assert.All(GUI.draws, d => Assert.Equal(426, d.position.yMin));
		Assert.All(GUI.draws, d => Assert.Equal(level.hud.healthTexture, d.image));
		level.missions.UnderAttack();
		Engine.Run(1);
		// Under attack, the fifth heart, at index 4, uses the risk texture.
		Assert.Equal(level.hud.healthRiskTexture, GUI.draws[4].image);
		level.hud.StartFade(2);
		Engine.Run(50);
		Assert.Equal(level.hud.fadeTexture, GUI.draws[0].image);
		// 50 frames into a 2 s fade, 1 s has passed, so the alpha is 0.5; after 60 more frames it
		// stays at 1.
		Assert.Equal(0.5f, GUI.draws[0].color.a, 2);
		Engine.Run(60);
		Assert.Equal(1, GUI.draws[0].color.a);
	}

	Color[] Ring()
	{
		return ((ParticleAnimator)level.ring.GetComponent(typeof(ParticleAnimator))).colorAnimation;
	}

	[Fact]
	public void TheRingBrightensWithEachLevelAndAtTheLastItsZoneLifts()
	{
		Vector3 zone = new Vector3(0, 0.5f, 40);
		Touch(zone, 20);
		// At the starting power the alphas are 0, 0.3, 0.4, 0.3, 0, and standing in the zone does
		// not lift the player.
		Assert.Equal(new[] { 0, 0.3f, 0.4f, 0.3f, 0 }, Ring().Select(c => (float)System.Math.Round(c.a, 4)));
		Assert.Equal(0.5f, Player.y);
		level.ring.SetPowerLevel(8);
		Assert.Equal(new[] { 0, 0.75f, 1, 0.75f, 0 }, Ring().Select(c => c.a));
		level.bot.transform.position = new Vector3(-2, 0.5f, 40);
		Engine.Run(20);
		// At power 8 the zone lifts both the player and the bot, which stands 2 units from its
		// centre, inside the radius of 3.
		Assert.True(Player.y > 2);
		Assert.True(Pos(level.bot).y > 0.6f);
	}

	[Fact]
	public void PlatformsSpinOnlyDuringAMission()
	{
		Engine.Run(60);
		// With no mission the spinner keeps the identity rotation.
		Assert.Equal(new Quaternion(0, 0, 0, 1), level.spinner.transform.rotation);
		Touch(marker1, 100);
		Vector3 up = level.spinner.transform.rotation * Vector3.up;
		Assert.Equal(0, up.x);
		// After 100 frames of a mission the spinner's up vector leans toward z while x stays 0, so
		// it turns about the x axis.
		Assert.InRange(up.z, 0.1f, 0.3f);
		level.missions.TakeDamage(5);
		Engine.Run(1);
		// Ending the mission puts the rotation back to the identity.
		Assert.Equal(new Quaternion(0, 0, 0, 1), level.spinner.transform.rotation);
	}

	[Fact]
	public void GridUVProjectsEachTriangleAlongItsFlatAxis()
	{
		GameObject g = Level.Make("Block", 0, 0, 0, null);
		Mesh mesh = g.AddComponent<MeshFilter>().mesh = new Mesh
		{
			vertices = new[] {
				new Vector3(8, 0, 0), new Vector3(16, 0, 0), new Vector3(8, 0, 16),
				new Vector3(0, 8, 24), new Vector3(0, 16, 24), new Vector3(0, 8, 32),
				new Vector3(8, 16, 0), new Vector3(16, 16, 0), new Vector3(8, 24, 0) },
			triangles = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }
		};
		g.AddComponent<GridUV>();
		Engine.Run(1);
		// Each vertex is divided by 8 along the two axes of its triangle's plane: (8, 0, 16) in
		// the y = 0 triangle gives (16/8, 8/8) = (2, 1), and the floor corner (-20, 0, -20) gives
		// (-2.5, -2.5).
		Assert.Equal(new[] {
			new Vector2(0, 1), new Vector2(0, 2), new Vector2(2, 1),
			new Vector2(3, 1), new Vector2(3, 2), new Vector2(4, 1),
			new Vector2(2, 1), new Vector2(2, 2), new Vector2(3, 1) }, mesh.uv);
		Assert.Equal(new Vector2(-2.5f, -2.5f), level.floor.uv[0]);
	}

	[Fact]
	public void StandingInTheWinZoneFadesOutAndQuits()
	{
		// 240 frames (4.8 s) in the zone leave the screen faded but the game still running; 20
		// more frames make it quit.
		Touch(new Vector3(0, 0.5f, -12), 240);
		Assert.False(Engine.quit);
		Assert.Equal(level.hud.fadeTexture, GUI.draws[0].image);
		Engine.Run(20);
		Assert.True(Engine.quit);
	}
}
