// The start: does the engine's part for the game's scripts on the stand-ins in stubs/. It registers
// the scenes that the scripts load, builds each in code when it is loaded (the inspector values
// are its own choice), and runs frames on commands typed on standard input (see README.md).
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The three level scenes share Level&lt;T&gt; and differ only in the manager type, whether a
	/// time limit applies, and the instruction text shown before the start.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("Main Menu", MainMenuScene);
		Engine.AddScene("CollectionLevel", () => Level<CollectionLevelManager>(false, "Collect the cells; one hit ends the level."));
		Engine.AddScene("HungerLevel", () => Level<HungerLevelManager>(true, "Eat the enemies (Jump)."));
		Engine.AddScene("Level 1", () => Level<ExecutionLevelManager>(true, "Shoot the enemies (Fire1, Fire2)."));
		Engine.AddScene("Intermission", () =>
		{
			var handler = Add<IntermissionEventHandler>("Intermission");
			handler.scoreLabel = Label("Rank", "");
			handler.gameObject.AddComponent<IntermissionGUI>();
		});
		Engine.AddScene("Game Over", () =>
		{
			var handler = Add<GameOverEventHandler>("GameOver");
			handler.gameStats = Label("Stats", "");
			handler.gameObject.AddComponent<GameOverGUI>();
		});
		Engine.AddScene("Win", () => Add<WinGUI>("Win"));
		Engine.AddScene("Spline Demo", SplineDemo);
	}

	/// <summary>
	/// Every object built here comes through this helper: a new GameObject named name, hung under
	/// parent when one is given, with one component of type T added. The component is returned so
	/// callers can set its fields at once.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static UILabel Label(string name, string text)
	{
		var label = Add<UILabel>(name);
		label.text = text;
		return label;
	}

	static void MainMenuScene()
	{
		// Clip lengths are in seconds: a 5-second menu song and three songs of 4, 3 and 3 seconds.
		var music = Add<MusicManager>("Music");
		music.menuSong = new AudioClip("Menu Song", 5);
		music.songs = new[] { new AudioClip("Song 1", 4), new AudioClip("Song 2", 3), new AudioClip("Song 3", 3) };
		// The event handler sits on the menu's own object and is handed the music manager built
		// above, which is why Music is created first.
		Add<MainMenu>("Menu").gameObject.AddComponent<MainMenuEventHandler>().musicManager = music;
	}

	/// <summary>A closed loop through count nodes around the y axis, with custom values 0 and 1 in turn.</summary>
	static Spline Track(float radius, int count)
	{
		var spline = Add<Spline>("Track");
		spline.closed = true;
		spline.nodes = new Transform[count];
		spline.customValues = new float[count];
		for (int i = 0; i < count; i++)
		{
			// a is the node's angle around the loop. With count 12, node 3 has a = π/2, so it
			// lands at (0, 0, radius).
			double a = 2 * Math.PI * i / count;
			spline.nodes[i] = new GameObject("Node " + i).transform;
			spline.nodes[i].parent = spline.transform;
			// The height radius/16 · sin 2a rises and falls twice per lap. For radius 80 it peaks
			// at 5 units; node 1 of 12 (a = π/6) sits 5 · sin(π/3) ≈ 4.33 up.
			spline.nodes[i].position = new Vector3(radius * (float)Math.Cos(a), radius / 16 * (float)Math.Sin(2 * a), radius * (float)Math.Sin(a));
			// Custom values alternate 0, 1, 0, 1. Both counts used here (12 and 8) are even, so
			// the alternation also holds across the join from the last node back to the first.
			spline.customValues[i] = i % 2;
		}
		return spline;
	}

	/// <summary>The tunnel wall: rings of 12 sides, 4 units from the spline, on layer SplineMesh.</summary>
	static void Tunnel(Spline spline, int rings)
	{
		const int sides = 12;
		// Each vertex starts one quad that joins it to the next ring and the next side: two
		// triangles of three indices each, hence rings · sides · 6 indices. 120 rings give 1440
		// vertices and 8640 indices.
		var mesh = new Mesh { vertices = new Vector3[rings * sides], triangles = new int[rings * sides * 6] };
		for (int r = 0; r < rings; r++)
			for (int s = 0; s < sides; s++)
			{
				double a = 2 * Math.PI * s / sides;
				// Rings are spaced evenly in the spline parameter r/rings, which never reaches 1,
				// because the last ring joins back to ring 0.
				float t = (float)r / rings;
				// Each vertex lies 4 units from the curve in the plane across it: the circle
				// offset is turned by the orientation that looks along the tangent.
				mesh.vertices[r * sides + s] = spline.GetPositionOnSpline(t) + spline.GetOrientationOnSpline(t) * new Vector3((float)Math.Cos(a) * 4, (float)Math.Sin(a) * 4, 0);
				// next is the first vertex of the following ring. The modulo wraps the last ring
				// onto ring 0 (r = 119 of 120 gives next = 0), closing the tube just as the track
				// is closed. k is where this quad's six indices start.
				int next = (r + 1) % rings * sides, k = (r * sides + s) * 6;
				// The quad is two triangles: this ring's s, next ring's s, this ring's s+1; then
				// this ring's s+1, next ring's s, next ring's s+1. (s + 1) % sides wraps side 11
				// to side 0. The winding fixes which side of the wall a ray can hit.
				int[] quad = { r * sides + s, next + s, r * sides + (s + 1) % sides, r * sides + (s + 1) % sides, next + s, next + (s + 1) % sides };
				quad.CopyTo(mesh.triangles, k);
			}
		var wall = new GameObject("Tunnel") { layer = LayerMask.NameToLayer("SplineMesh") };
		wall.AddComponent<MeshCollider>().sharedMesh = mesh;
	}

	/// <summary>Prefabs wait under an inactive holder, as in Unity's project view.</summary>
	static T Prefab<T>(Transform holder, string name, float radius, Color colour) where T : Component
	{
		var prefab = Add<T>(name, holder);
		// With radius 0 no collider is added, which is how the bolt gets none.
		if (radius > 0)
			prefab.gameObject.AddComponent<SphereCollider>().radius = radius;
		prefab.gameObject.AddComponent<MeshRenderer>().material.color = colour;
		return prefab;
	}

	static T Foe<T>(Transform holder, Color colour, int weapon, Collectable drop) where T : Enemy
	{
		// Each foe is named after its type, for example Kamikaze, with a 0.5 collider, 2 health, a
		// hover height of 1, and a 0.3 chance of dropping the one collectable.
		var enemy = Prefab<T>(holder, typeof(T).Name, 0.5f, colour);
		enemy.GetComponent<Health>().maxHealth = 2;
		enemy.GetComponent<WallRiderMotor>().hoverHeight = 1;
		// Each of the four foes gets a different number, 0 to 3, the same range as the four
		// entries of player.specialWeapons.
		enemy.specialWeapon = weapon;
		enemy.droppableItems = new[] { drop };
		enemy.dropChances = new[] { 0.3f };
		return enemy;
	}

	public static void Level<T>(bool timed, string instructions) where T : LevelManager
	{
		// A track of radius 80 through 12 nodes, walled by 120 rings.
		Spline spline = Track(80, 12);
		Tunnel(spline, 120);
		Transform prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		var bullet = Prefab<WallRiderBullet>(prefabs, "Bullet", 0.6f, Color.white);
		var bolt = Prefab<BoltEmitter>(prefabs, "Bolt", 0, Color.yellow);
		bolt.bolt = Add<LineRenderer>("BoltLine", prefabs);
		var ghostBullet = Prefab<GhostBullet>(prefabs, "GhostBullet", 0.3f, Color.white);
		var collectable = Prefab<Collectable>(prefabs, "Collectable", 0.5f, Color.yellow);
		// All three projectile prefabs deal 1 damage.
		bullet.damage = bolt.damage = ghostBullet.damage = 1;
		// Radius 0 here adds no second collider: the SphereCollider created as T is the obstacle's
		// only one, sized to 2.5 just below.
		var obstacle = Prefab<SphereCollider>(prefabs, "Obstacle", 0, Color.white);
		obstacle.radius = 2.5f;
		obstacle.gameObject.layer = LayerMask.NameToLayer("Obstacle");

		var player = Add<Player>("Player");
		// The player hovers at 0.5, half the enemies' 1, with a 0.75 collider against their 0.5.
		player.GetComponent<WallRiderMotor>().hoverHeight = 0.5f;
		player.gameObject.AddComponent<SphereCollider>().radius = 0.75f;
		Add<SkinnedMeshRenderer>("WBCMesh", player.transform).gameObject.AddComponent<Animation>();
		player.explosion = Add<ParticleSystem>("Explosion", player.transform);
		player.bloodEmitter = Add<ParticleEmitter>("Blood", player.transform);
		player.bloodRenderer = player.bloodEmitter.gameObject.AddComponent<ParticleRenderer>();
		player.bloodEmitter.gameObject.SetActive(false);
		player.bumpSound = new AudioClip("Bump", 0.2f);
		player.explosionSound = new AudioClip("Explosion", 1);
		player.standardWeapon = Add<StandardWeapon>("StandardWeapon", player.transform);
		var triple = Add<TripleShot>("TripleShot", player.transform);
		var side = Add<SideShot>("SideShot", player.transform);
		// The cast lets the standard weapon share one loop with TripleShot and SideShot, which the
		// array's type shows to be StandardWeapons. All three fire the same bullet prefab, at
		// sideways speed 5, with a lifetime of 0.5.
		foreach (StandardWeapon weapon in new[] { (StandardWeapon)player.standardWeapon, triple, side })
		{
			weapon.bullet = bullet;
			weapon.bulletSideSpeed = 5;
			weapon.bulletLifeTime = 0.5f;
		}
		var boltWeapon = Add<BoltWeapon>("BoltWeapon", player.transform);
		boltWeapon.bullet = bolt;
		boltWeapon.bulletLifeTime = 1;
		var ghost = Add<Ghost>("Ghost", player.transform);
		ghost.primaryBullet = ghost.secondaryBullet = ghost.tertiaryBullet = ghostBullet;
		// Four special weapons, in this order. The ghost fires the ghost bullet for all three of
		// its shots.
		player.specialWeapons = new Weapon[] { triple, side, boltWeapon, ghost };
		// Placed once its children hang under it, so they move with it.
		player.transform.position = spline.GetPositionOnSpline(0) + spline.GetOrientationOnSpline(0) * new Vector3(0, -1, 0);

		var level = Add<T>("Level");
		level.spline = spline;
		// Every level gets time 60. Only timed levels set timeLimit and get the inactive warp
		// gate, so warpGate stays null otherwise.
		level.timeLimit = timed;
		level.time = 60;
		level.exposedRankRequirements = new float[] { 2, 4, 6, 8 };
		if (timed)
		{
			level.warpGate = new GameObject("WarpGate");
			level.warpGate.SetActive(false);
		}
		level.camera = Add<TunnelCamera>("Camera");
		level.camera.player = player.GetComponent<WallRiderMotor>();
		level.camera.locationFromPlayer = new Vector3(0, 1, -4);
		level.progressBar = Add<UISlider>("ProgressBar");
		level.timeLabel = Label("Time", "");
		level.nextRankLabel = Label("NextRank", "C");
		level.currentRankLabel = Label("CurrentRank", "F");
		// These labels and the background are not stored anywhere; they exist only as named
		// objects in the scene.
		Label("LevelInstructions", instructions);
		new GameObject("InstructionsBackground");
		Label("StartButton", "Start");
		// as yields null for the other manager types, and the if tests it through
		// UnityEngine.Object's bool conversion. So only the collection level gets the collectable
		// prefab and 30 spawns.
		var collection = level as CollectionLevelManager;
		if (collection)
		{
			collection.collectablePrefab = collectable;
			collection.spawnCount = 30;
		}

		var enemies = Add<EnemyManager>("Enemies");
		// spawnCounts lines up with enemyPrefabs by position: 4 BasicEnemy, 3 Kamikaze, 3 Snake
		// and 2 SideRoller, 12 in all. Edit the two arrays together.
		enemies.enemyPrefabs = new Enemy[]
		{
			Foe<BasicEnemy>(prefabs, Color.red, 0, collectable),
			Foe<Kamikaze>(prefabs, Color.blue, 1, collectable),
			Foe<Snake>(prefabs, new Color(0, 1, 0), 2, collectable),
			Foe<SideRoller>(prefabs, new Color(1, 0, 1), 3, collectable)
		};
		enemies.spawnCounts = new[] { 4, 3, 3, 2 };
		var obstacles = Add<ObstacleManager>("Obstacles");
		// The manager takes the obstacle's GameObject, with its 2.5 collider on the Obstacle
		// layer, and a count of 4.
		obstacles.obstacle = obstacle.gameObject;
		obstacles.numberOfObstacles = 4;
	}

	static void SplineDemo()
	{
		// A smaller loop, radius 20 through 8 nodes, for five components that move along it; Print
		// lists their positions after each command.
		Spline spline = Track(20, 8);
		var animator = Add<SplineAnimator>("Animator");
		animator.spline = spline;
		animator.speed = 0.1f;
		animator.wrapMode = WrapMode.Loop;
		var follower = Add<SplineAnimatorClosestPoint>("ClosestPoint");
		follower.spline = spline;
		follower.target = animator.transform;
		// The offset is 0.05 of the spline's 0..1 parameter range.
		follower.offset = -0.05f;
		follower.wMode = WrapMode.Loop;
		var custom = Add<SplineAnimatorCustomValue>("CustomValue");
		custom.spline = spline;
		custom.speed = 0.05f;
		// PingPong sends the custom-value mover back and forth between the ends, where the others
		// wrap round the loop.
		custom.wrapMode = WrapMode.PingPong;
		var car = Add<CarAnimator>("Car");
		car.spline = spline;
		car.speed = 0.05f;
		car.rotationOffset = 0.02f;
		car.wrapMode = WrapMode.Loop;
		var body = Add<SplineGravitySimulator>("GravityBody");
		// The body gets a Rigidbody to move it and starts 5 units above the track's quarter point,
		// so gravity pulls it down from there.
		body.gameObject.AddComponent<Rigidbody>();
		body.spline = spline;
		body.transform.position = spline.GetPositionOnSpline(0.25f) + new Vector3(0, 5, 0);
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		// Scenes are registered before the first Load so that its name can be found.
		Scenes.Register();
		Engine.Reset();
		// Arguments are joined with spaces, so Game Over may be passed unquoted as two arguments.
		// With no arguments the main menu loads.
		Engine.Load(args.Length > 0 ? string.Join(" ", args) : "Main Menu");
		// The first frame is shown before any input, as in Unity.
		Engine.Frame();
		Print();
		string line;
		// Quit is tested before each read, so a frame that quits ends the run without reading more
		// input. End of input ends it too.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without running a frame or
			// printing.
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Engine.Release();
			// The scene name before the command, compared after it to see whether the command
			// loaded another scene.
			string scene = Application.loadedLevelName;
			string[] words = line.Split(' ');
			int frames;
			if (words[0] == "click")
			{
				// Everything after the six characters "click " is the target, so it may contain
				// spaces. One frame follows.
				Engine.Click(line.Substring(6));
				Engine.Frame();
			}
			else if (words[0] == "send" && words.Length == 3 && GameObject.Find(words[1]))
			{
				GameObject.Find(words[1]).SendMessage(words[2]);
				Engine.Frame();
			}
			else if (int.TryParse(words[0], out frames))
			{
				// A count with input names, for example "30 Fire1 Jump", presses each name once,
				// then runs up to 30 frames, fewer if one sets Quit. "0 Jump" presses without
				// running a frame and then prints.
				foreach (string input in words.Skip(1))
					Engine.Press(input);
				for (int i = 0; i < frames && !Engine.Quit; i++)
					Engine.Frame();
			}
			else
			{
				// Unknown commands are echoed after "? " and skip the print below.
				Console.WriteLine("? " + line);
				continue;
			}
			// A scene just loaded is shown after its first frame, as in Unity.
			if (scene != Application.loadedLevelName)
				Engine.Frame();
			Print();
		}
	}

	/// <summary>
	/// Every live object of type T, as an array so it can be counted.
	/// </summary>
	static T[] All<T>() { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	/// <summary>What the screen would show.</summary>
	static void Print()
	{
		// One header line, for example "== Level 1  time 12.34  timeScale 1", with "  wireframe"
		// appended when Engine.DrewWireframe is set.
		Console.WriteLine("== {0}  time {1:0.00}  timeScale {2}{3}", Application.loadedLevelName, Time.time, Time.timeScale, Engine.DrewWireframe ? "  wireframe" : "");
		if (Engine.Gui.Count > 0)
			Console.WriteLine("gui: " + string.Join(" | ", Engine.Gui));
		// Newlines in a label become " / " so each label stays on one line.
		foreach (UILabel label in All<UILabel>())
			Console.WriteLine("label {0}: {1}", label.gameObject.name, label.text.Replace("\n", " / "));
		foreach (UISlider slider in All<UISlider>())
			Console.WriteLine("slider {0}: {1:0.00}", slider.gameObject.name, slider.sliderValue);
		foreach (MusicManager music in All<MusicManager>())
			Console.WriteLine("song: " + music.GetComponent<AudioSource>().clip?.name);
		foreach (Player player in All<Player>())
			Console.WriteLine("player: speed {0:0.0}  place {1:0.000}  colour {2}  dead {3}", player.motor.ForwardSpeed, player.motor.TimeParam,
				player.GetComponentInChildren<SkinnedMeshRenderer>().material.color, player.isDead());
		// The enemy count shows only in scenes with a player, that is, the levels.
		if (All<Player>().Length > 0)
			Console.WriteLine("enemies: {0} active", All<Enemy>().Length);
		// Only the five spline-demo component types are listed, with their position and, when the
		// object has a renderer, its colour.
		foreach (MonoBehaviour demo in All<MonoBehaviour>().Where(b => b is SplineAnimator || b is SplineAnimatorClosestPoint
			|| b is SplineAnimatorCustomValue || b is CarAnimator || b is SplineGravitySimulator))
			Console.WriteLine("{0}: {1}{2}", demo.gameObject.name, demo.transform.position, demo.renderer ? "  colour " + demo.renderer.material.color : "");
	}
}
