using System.Linq;
using SplineUtilities;
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, played through the example's scenes.</summary>
public class JobTests : Play
{
	static string Song { get { return Find<MusicManager>().GetComponent<AudioSource>().clip.name; } }
	/// <summary>
	/// Takes the first Renderer anywhere in the component's tree, so a flash or fade shows in that
	/// material's alpha.
	/// </summary>
	static Color Colour(Component c) { return c.GetComponentInChildren<Renderer>().material.color; }

	static void Eat(Player p, Enemy e)
	{
		Only(e);
		Ahead(e, p, 6);
		Run(90, "Jump");
	}

	[Fact]
	public void MenuStartButtonLoadsTheFirstLevel()
	{
		Engine.Load("Main Menu");
		Run(1);
		Assert.Equal("Menu Song", Song);
		// Engine.Click only stores the text that GUI.Button compares during the next frame's
		// OnGUI, and Frame clears it at its end, so the Run(1) after it presses the button.
		Engine.Click("Start");
		Run(1);
		Assert.Equal("CollectionLevel", Scene);
	}

	[Fact]
	public void MenuPlaySwitchesToGameMusicAndLoadsTheFirstLevel()
	{
		Engine.Load("Main Menu");
		Run(1);
		// SendMessage calls Play on the Menu's behaviours directly, without the GUI, and only
		// while that object is active in the hierarchy.
		GameObject.Find("Menu").SendMessage("Play");
		Run(1);
		Assert.Equal("Song 1", Song);
		Assert.Equal("CollectionLevel", Scene);
	}

	[Fact]
	public void LevelWaitsPausedUntilStartedAndPTogglesThePause()
	{
		Engine.Load("HungerLevel");
		Run(30);
		Player p = Find<Player>();
		float param = p.motor.TimeParam;
		// With timeScale at 0, Frame skips FixedUpdate and Physics.Step and Time.time stands
		// still, though Update still runs.
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("LevelInstructions"));
		GameObject.Find("Level").SendMessage("StartLevel");
		Run(30);
		Assert.Null(GameObject.Find("LevelInstructions"));
		Assert.Null(GameObject.Find("InstructionsBackground"));
		Assert.Null(GameObject.Find("StartButton"));
		Assert.True(p.motor.TimeParam > param);
		// "P" parses as KeyCode.P, so it is a key press seen by GetKeyDown in that one frame only;
		// the second press turns timeScale back to 1.
		Run(1, "P");
		param = p.motor.TimeParam;
		Run(30);
		Assert.Equal(param, p.motor.TimeParam);
		Run(1, "P");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void CellRidesTheWallSteersAndIsFollowedByTheCamera()
	{
		Player p = StartLevel("HungerLevel");
		Spline spline = GameManager.Level.spline;
		float start = p.motor.TimeParam;
		Run(60);
		// 60 frames make one second, and the parameter gained times spline.Length is the distance,
		// so 9.5 to 10.5 units means about 10 units per second.
		Assert.InRange((p.motor.TimeParam - start) * spline.Length, 9.5f, 10.5f);
		Vector3 side = p.motor.RelativeSplineToEntity;
		Run(30, "Horizontal=1");
		// Half a second of Horizontal=1 must turn the cell's offset from the centre line by at
		// least 60 degrees around the tunnel.
		Assert.InRange(Vector3.Angle(side, p.motor.RelativeSplineToEntity), 60, 180);
		Run(30);
		Assert.InRange(Vector3.Angle(p.transform.up, p.motor.targetUp), 0, 2);
		Vector3 centre = spline.GetPositionOnSpline(p.motor.TimeParam);
		// The cell must then sit 3.4 to 3.6 units from the centre line, with its up within 20
		// degrees of the direction to the centre.
		Assert.InRange(Vector3.Distance(centre, p.transform.position), 3.4f, 3.6f);
		Assert.InRange(Vector3.Angle(p.transform.up, centre - p.transform.position), 0, 20);
		TunnelCamera camera = Find<TunnelCamera>();
		Assert.InRange(Vector3.Distance(camera.transform.position, p.transform.position), 3.5f, 4.5f);
		Run(1, "C");
		// 5 / spline.Length turns 5 units into parameter, and Loop wrapping keeps the result in
		// 0..1 near the start, so the C view is checked 5 units behind the cell.
		float behind = SplineUtils.WrapValue(p.motor.TimeParam - 5 / spline.Length, 0, 1, WrapMode.Loop);
		// The stub's Vector3 == takes vectors within 1e-5 as equal, so this compares positions up
		// to rounding.
		Assert.True(camera.transform.position == spline.GetPositionOnSpline(behind));
		camera.wireframeMode = true;
		Run(1);
		// Engine records GL.wireframe between OnPreRender and OnPostRender, so true means
		// wireframe was on for the render; the false that follows means it was off again when the
		// frame ended.
		Assert.True(Engine.DrewWireframe);
		Assert.False(GL.wireframe);
	}

	[Fact]
	public void StandardBulletsRideTheWallDamageEnemiesAndEnd()
	{
		Player p = StartLevel("Level 1");
		Kamikaze k = Find<Kamikaze>();
		Only(k);
		Ahead(k, p, 15);
		Run(10, "Fire1");
		WallRiderBullet bullet = All<WallRiderBullet>().Single();
		Vector3 centre = GameManager.Level.spline.GetPositionOnSpline(bullet.motor.TimeParam);
		Assert.InRange(Vector3.Distance(centre, bullet.transform.position), 3.4f, 3.6f);
		Run(30);
		// Thirty frames later the bullet has hit: health drops to 1 and the bullet is destroyed,
		// which the stub's bool conversion reports as false.
		Assert.Equal(1, k.health.CurrentHealth);
		Assert.False(bullet);
		// With the kamikaze inactive nothing stops the next bullet, so the 35 frames show that a
		// bullet ends by itself.
		k.gameObject.SetActive(false);
		Run(1, "Fire1");
		Assert.Single(All<WallRiderBullet>());
		Run(35);
		Assert.Empty(All<WallRiderBullet>());
	}

	[Fact]
	public void EatingAnEnemyTakesItsColourAndSpecialWeapon()
	{
		Player p = StartLevel("HungerLevel");
		Kamikaze k = Find<Kamikaze>();
		Eat(p, k);
		// The eaten kamikaze's object ends up inactive, and the cell becomes blue, holds the
		// second special weapon, has speed 15 and shows half progress.
		Assert.False(k.gameObject.activeSelf);
		Assert.Equal(Color.blue, Colour(p));
		Assert.Same(p.specialWeapons[1], p.GetCurrentWeapon());
		Assert.Equal(15, p.motor.ForwardSpeed);
		Assert.Equal(0.5f, Find<UISlider>().sliderValue);
	}

	[Fact]
	public void SpecialShotsFadeTheColourUntilTheStandardWeaponTakesOver()
	{
		Player p = StartLevel("Level 1");
		Eat(p, Find<Kamikaze>());
		Run(1, "Fire2");
		Assert.Equal(2, All<WallRiderBullet>().Length);
		// 600 frames of Fire2, ten seconds, end with the colour back at white; after 150 idle
		// frames a Fire2 shot gives one bullet instead of two.
		Run(600, "Fire2");
		Assert.Equal(Color.white, Colour(p));
		Run(150);
		Run(1, "Fire2");
		Assert.Single(All<WallRiderBullet>());
	}

	[Fact]
	public void TripleShotAndGhostFireTheirPatterns()
	{
		Player p = StartLevel("Level 1");
		Only();
		// Fire is called on the weapon itself, outside the input path; the triple shot must make
		// three bullets at hover height 2, all gone within 40 frames.
		p.specialWeapons[0].Fire(p.motor);
		Assert.Equal(3, All<WallRiderBullet>().Length);
		Assert.All(All<WallRiderBullet>(), b => Assert.Equal(2, b.motor.hoverHeight));
		Run(40);
		Assert.Empty(All<WallRiderBullet>());
		Run(110);
		p.specialWeapons[3].Fire(p.motor);
		GhostBullet[] ghosts = All<GhostBullet>();
		Assert.Equal(3, ghosts.Length);
		Run(10);
		float weave = ghosts[1].motor.HorizontalSpeed;
		Run(12);
		// A negative product of two HorizontalSpeed readings 12 frames apart means the sign
		// flipped, so the middle ghost weaves.
		Assert.True(weave * ghosts[1].motor.HorizontalSpeed < 0);
		Run(120);
		// After 142 frames in all, every ghost still exists but has stopped both forward and
		// sideways.
		Assert.All(ghosts, g => Assert.True(g && g.motor.ForwardSpeed == 0 && g.motor.HorizontalSpeed == 0));
	}

	[Fact]
	public void BoltsStrikeAcrossTheTunnel()
	{
		Player p = StartLevel("Level 1");
		SideRoller r = Find<SideRoller>();
		Only(r);
		p.specialWeapons[2].Fire(p.motor);
		Run(1);
		BoltEmitter bolt = Find<BoltEmitter>();
		Spline spline = GameManager.Level.spline;
		// Subtracting the bolt's offset, scaled by 3, from the centre places the roller across the
		// tunnel from the bolt at the same parameter; matching forward speed with no sideways
		// speed keeps the two level.
		r.transform.position = spline.GetPositionOnSpline(bolt.motor.TimeParam)
			- spline.GetOrientationOnSpline(bolt.motor.TimeParam) * bolt.motor.RelativeSplineToEntity * 3;
		WallRiderMotor motor = r.GetComponent<WallRiderMotor>();
		motor.Restart();
		motor.ForwardSpeed = bolt.motor.ForwardSpeed;
		motor.HorizontalSpeed = 0;
		Run(20);
		Assert.True(r.health.CurrentHealth < 2);
		Assert.NotNull(GameObject.Find("BoltLine(Clone)"));
	}

	[Fact]
	public void EnemiesMoveEachInTheirOwnWay()
	{
		Player p = StartLevel("HungerLevel");
		WallRiderMotor basic = Find<BasicEnemy>().GetComponent<WallRiderMotor>(), snake = Find<Snake>().GetComponent<WallRiderMotor>();
		WallRiderMotor roller = Find<SideRoller>().GetComponent<WallRiderMotor>(), kamikaze = Find<Kamikaze>().GetComponent<WallRiderMotor>();
		var basicSpeeds = new System.Collections.Generic.HashSet<float>();
		bool snakeTurned = false;
		// 900 frames are 15 seconds; the set gathers the basic enemy's absolute sideways speeds,
		// and snakeTurned records any frame where the snake's speed changed sign.
		for (int i = 0; i < 900; i++)
		{
			float before = snake.HorizontalSpeed;
			Run(1);
			basicSpeeds.Add(Mathf.Abs(basic.HorizontalSpeed));
			snakeTurned |= before * snake.HorizontalSpeed < 0;
		}
		Assert.Contains(0f, basicSpeeds);
		Assert.Contains(10f, basicSpeeds);
		Assert.True(snakeTurned);
		Only(Find<Kamikaze>());
		Ahead(kamikaze, p, 12);
		Run(10, "Horizontal=1");
		float angle = Vector3.Angle(p.motor.RelativeSplineToEntity, kamikaze.RelativeSplineToEntity);
		Run(10);
		// A smaller angle after ten more frames means the kamikaze steers toward the cell's side
		// of the tunnel.
		Assert.True(Vector3.Angle(p.motor.RelativeSplineToEntity, kamikaze.RelativeSplineToEntity) < angle);
	}

	[Fact]
	public void AHitFlashesAndAKillDropsAnimatesOutAndRespawnsBehindTheCell()
	{
		Player p = StartLevel("Level 1");
		SideRoller e = Find<SideRoller>();
		Only(e);
		e.Damage(1);
		Run(2);
		// Two frames after a hit the alpha is below 1, and 30 frames later it is exactly 1 again.
		Assert.True(Colour(e).a < 1);
		Run(30);
		Assert.Equal(1, Colour(e).a);
		// With the first droppable item's entry set to 1, the kill must leave one Collectable and
		// raise the cell's speed from 10 to 11.
		e.drops[e.droppableItems[0]] = 1;
		e.Damage(1);
		e.Damage(1);
		Assert.Single(All<Collectable>());
		Assert.Equal(11, p.motor.ForwardSpeed);
		Run(30);
		// Partway through the death animation the scale is between 0.01 and 0.9; 40 frames later
		// the object is inactive, and 300 frames after that it is active again.
		Assert.InRange(e.transform.localScale.x, 0.01f, 0.9f);
		Run(40);
		Assert.False(e.gameObject.activeSelf);
		Run(300);
		Assert.True(e.gameObject.activeSelf);
		float behind = SplineUtils.WrapValue(p.motor.TimeParam - 0.05f, 0, 1, WrapMode.Loop);
		// The respawn parameter must lie within 0.01 of a point 0.05 behind the cell, wrapped
		// across the seam.
		Assert.InRange(e.GetComponent<WallRiderMotor>().TimeParam, behind - 0.01f, behind + 0.01f);
	}

	[Fact]
	public void TouchingAnEnemyOrAnObstacleIsAHit()
	{
		// Its time limit unchecked in the inspector: InitLevel sets it, and the time is kept.
		Engine.AddScene("HungerLevel", () => Scenes.Level<HungerLevelManager>(false, ""));
		Player p = StartLevel("HungerLevel");
		Assert.Equal("00:59", Label("Time"));
		GameObject obstacle = All<SphereCollider>().First(c => c.gameObject.layer == LayerMask.NameToLayer("Obstacle")).gameObject;
		Assert.Equal(4, All<SphereCollider>().Count(c => c.gameObject.layer == obstacle.layer));
		p.motor.ForwardSpeed = 30;
		Kamikaze k = Find<Kamikaze>();
		Only(k);
		Ahead(k, p, 5);
		Run(10);
		// From 30, each hit here costs 5: the kamikaze brings it to 25 and the obstacle to 20. The
		// first hit also lowers the cell's alpha and plays bumpSound.
		Assert.Equal(25, p.motor.ForwardSpeed);
		Assert.True(Colour(p).a < 1);
		Assert.Same(p.bumpSound, p.audio.lastOneShot);
		obstacle.SetActive(true);
		Spline spline = GameManager.Level.spline;
		float ahead = p.motor.TimeParam + 10 / spline.Length;
		// Moves the obstacle 10 units ahead, at the cell's own offset around the tunnel, so the
		// cell runs into it.
		obstacle.transform.position = spline.GetPositionOnSpline(ahead) + spline.GetOrientationOnSpline(ahead) * p.motor.RelativeSplineToEntity;
		Run(30);
		Assert.Equal(20, p.motor.ForwardSpeed);
	}

	[Fact]
	public void CollectablesComeTowardTheCellAndAddProgressAndSpeed()
	{
		Player p = StartLevel("CollectionLevel");
		Collectable[] all = All<Collectable>();
		Assert.Equal(30, all.Length);
		Assert.All(all, c => Assert.Equal(-10, c.motor.ForwardSpeed));
		Only(all[0]);
		Ahead(all[0], p, 5);
		Run(30);
		Assert.False(all[0]);
		// One pickup adds 1 speed, 10 to 11, and half the progress slider.
		Assert.Equal(11, p.motor.ForwardSpeed);
		Assert.Equal(0.5f, Find<UISlider>().sliderValue);
	}

	[Fact]
	public void AHitAfterTwoSecondsKillsTheCellAndEndsTheCollectionLevel()
	{
		Player p = StartLevel("CollectionLevel");
		Kamikaze k = Find<Kamikaze>();
		Only(k);
		// 120 frames, two seconds, pass before the hit. The hit kills the cell, the explosion
		// plays, alpha reaches 0 within 60 frames and the scene is Intermission 130 frames later.
		Run(120);
		Ahead(k, p, 5);
		Run(15);
		Assert.True(p.isDead());
		Assert.True(p.explosion.isPlaying);
		Run(60);
		Assert.Equal(0, Colour(p).a);
		Assert.InRange(p.motor.ForwardSpeed, 1, 9);
		Run(130);
		Assert.Equal("Intermission", Scene);
	}

	[Fact]
	public void ExecutionHitCostsThreeSpeedAndThreeProgress()
	{
		Player p = StartLevel("Level 1");
		Only();
		LevelManager level = GameManager.Level;
		p.motor.ForwardSpeed = 20;
		level.RegisterKill(null);
		level.RegisterPlayerHit();
		// The kill adds 1 and the hit takes 3: 20 + 1 - 3 = 18.
		Assert.Equal(18, p.motor.ForwardSpeed);
		level.RegisterKill(null);
		level.RegisterKill(null);
		level.RegisterKill(null);
		Run(2);
		Assert.Equal("F", Label("CurrentRank"));
		level.RegisterKill(null);
		Run(2);
		Assert.Equal("C", Label("CurrentRank"));
	}

	[Fact]
	public void TimedLevelEndsOnceThroughTheWarpGateEvenAcrossTheLoopSeam()
	{
		Engine.Load("Level 1");
		Player p = Find<Player>();
		Spline spline = GameManager.Level.spline;
		Run(1);
		Ahead(p, p, -40);
		GameObject.Find("Level").SendMessage("StartLevel");
		LevelManager level = GameManager.Level;
		// With level.time at 2 the clock reads 00:01 after 30 frames, so the warp gate shows up
		// within a few seconds.
		level.time = 2;
		Only();
		Run(30);
		Assert.Equal("00:01", Label("Time"));
		while (!level.warpGate.activeSelf)
			Run(1);
		float gate = spline.GetClosestPointParam(level.warpGate.transform.position, 5);
		// On appearing, the gate lies 49 to 51 units ahead; the wrapped difference holds this even
		// when the gate is past the loop seam.
		Assert.InRange(SplineUtils.WrapValue(gate - p.motor.TimeParam, 0, 1, WrapMode.Loop) * spline.Length, 49, 51);
		Vector3 placed = level.warpGate.transform.position;
		int frames = 0;
		// The loop stops when the camera pauses or after 600 frames; the gate must then be 14 to
		// 16 units ahead and unmoved.
		while (!level.camera.paused && frames++ < 600)
			Run(1);
		Assert.InRange(SplineUtils.WrapValue(gate - p.motor.TimeParam, 0, 1, WrapMode.Loop) * spline.Length, 14, 16);
		Assert.True(placed == level.warpGate.transform.position);
		Run(175);
		Assert.Equal("Level 1", Scene);
		Run(10);
		Assert.Equal("Intermission", Scene);
		Assert.Equal("F", GameManager.rank);
	}

	[Fact]
	public void IntermissionShowsTheRankAndGoesOnOrRetries()
	{
		GameManager.LoadNextLevel();
		Run(1);
		GameManager.rank = "B";
		// Engine.Load changes scene at once, without waiting for the end of a frame.
		Engine.Load("Intermission");
		Run(1);
		Assert.Equal("B", Label("Rank"));
		GameObject.Find("Intermission").SendMessage("Retry");
		Run(1);
		Assert.Equal("CollectionLevel", Scene);
		Engine.Load("Intermission");
		GameObject.Find("Intermission").SendMessage("NextLevel");
		Run(1);
		Assert.Equal("HungerLevel", Scene);
		Engine.Load("Intermission");
		Engine.Click("Next Level");
		Run(1);
		Assert.Equal("Level 1", Scene);
	}

	[Fact]
	public void GameOverThanksQuitsAndRestarts()
	{
		Engine.Load("Game Over");
		Run(1);
		Assert.StartsWith("Thanks for Playing!", Label("Stats"));
		GameObject.Find("GameOver").SendMessage("PlayAgain");
		// Application.Quit sets Engine.Quit at once, without a frame.
		Assert.True(Engine.Quit);
		GameManager.LoadNextLevel();
		GameManager.LoadNextLevel();
		Engine.Click("Restart");
		Run(1);
		Assert.Equal("Level 1", Scene);
		GameManager.LoadNextLevel();
		Run(1);
		Assert.Equal("CollectionLevel", Scene);
		Engine.Load("Win");
		Engine.Click("Restart");
		Run(1);
		Assert.Equal("Main Menu", Scene);
	}

	[Fact]
	public void MusicSurvivesSceneLoadsAndPlaysTheSongsInTurn()
	{
		Engine.Load("Main Menu");
		Run(1);
		GameObject.Find("Menu").SendMessage("Play");
		Run(1);
		GameObject.Find("Level").SendMessage("StartLevel");
		Run(4 * 60 + 2);
		Assert.Equal("Song 2", Song);
		Run(3 * 60);
		Assert.Equal("Song 3", Song);
		Run(3 * 60);
		Assert.Equal("Song 1", Song);
	}

	[Fact]
	public void SplineComponentsMoveAlongTheSpline()
	{
		Engine.Load("Spline Demo");
		Spline spline = Find<Spline>();
		Rigidbody body = Find<Rigidbody>();
		// height is the rigidbody's distance from its nearest spline point, searched with 5; after
		// 60 frames it must be smaller.
		float height = Vector3.Distance(body.position, spline.GetPositionOnSpline(spline.GetClosestPointParam(body.position, 5)));
		Run(60);
		Assert.InRange(Vector3.Distance(Find<SplineAnimator>().transform.position, spline.GetPositionOnSpline(0.1f)), 0, 0.05f);
		Assert.InRange(Vector3.Distance(Find<SplineAnimatorClosestPoint>().transform.position, spline.GetPositionOnSpline(0.05f)), 0, 0.2f);
		float value = spline.GetCustomValueOnSpline(0.05f);
		Color expected = Color.red * (1 - value) + Color.blue * value;
		// Assert.Equal goes through the stub's Color equality, which allows differences up to
		// rounding.
		Assert.Equal(expected, Colour(Find<SplineAnimatorCustomValue>()));
		Transform car = Find<CarAnimator>().transform;
		Assert.InRange(Vector3.Distance(car.position, spline.GetPositionOnSpline(0.05f) - car.right * value * 0.5f), 0, 0.05f);
		Assert.True(Vector3.Distance(body.position, spline.GetPositionOnSpline(spline.GetClosestPointParam(body.position, 5))) < height);
	}

	[Fact]
	public void GameManagerLoadsTheLevelsInOrderAndFindsTheLevel()
	{
		// From a fresh engine ResetLevel gives CollectionLevel. After one LoadNextLevel,
		// ResetLevel gives HungerLevel, and two more calls reach Game Over.
		GameManager.ResetLevel();
		Run(1);
		Assert.Equal("CollectionLevel", Scene);
		Assert.IsType<CollectionLevelManager>(GameManager.Level);
		GameManager.LoadNextLevel();
		Run(1);
		Assert.IsType<HungerLevelManager>(GameManager.Level);
		GameManager.ResetLevel();
		Run(1);
		Assert.Equal("HungerLevel", Scene);
		GameManager.LoadNextLevel();
		GameManager.LoadNextLevel();
		Run(1);
		Assert.Equal("Game Over", Scene);
		GameManager.GoToMenu();
		Run(1);
		Assert.Equal("Main Menu", Scene);
		GameManager.GameOver();
		Run(1);
		Assert.Equal("Game Over", Scene);
	}
}
