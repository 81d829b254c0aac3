/*
 * These tests check rules that the level and player scripts depend on: health clamping and death,
 * rank thresholds filled in past the last given one, a weapon cooldown, which enemy types count
 * toward hunger and execution, and the collection level's early hit grace. Each test starts from a
 * fresh engine through the Play base class, and every Run call also asserts that the engine logged
 * no errors.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on, beyond the jobs' own tests.</summary>
public class RuleTests : Play
{
	[Fact]
	public void HealthStaysWithinZeroAndMaximumAndOnlyRespawnRaisesTheDead()
	{
		var health = new GameObject("Health").AddComponent<Health>();
		health.maxHealth = 3;
		Run(1);
		health.CurrentHealth = 5;
		Assert.Equal(3, health.CurrentHealth);
		health.CurrentHealth = -1;
		Assert.Equal(0, health.CurrentHealth);
		Assert.True(health.IsDead);
		// While dead, a positive value is ignored; only Respawn restores the full 3.
		health.CurrentHealth = 2;
		Assert.Equal(0, health.CurrentHealth);
		health.Respawn();
		Assert.Equal(3, health.CurrentHealth);
		Assert.False(health.IsDead);
	}

	[Fact]
	public void MissingRankThresholdsFollowOnByOneAndTheLastOneStoresS()
	{
		Engine.AddScene("One Threshold", () =>
		{
			Scenes.Level<ExecutionLevelManager>(true, "");
			Find<LevelManager>().exposedRankRequirements = new float[] { 1 };
		});
		Engine.Load("One Threshold");
		Run(1);
		GameObject.Find("Level").SendMessage("StartLevel");
		// Nothing is kept, so every collider except meshes and the player is disabled and only
		// RegisterKill below changes the count.
		Only();
		LevelManager level = GameManager.Level;
		string[] ranks = { "C", "B", "A", "S" };
		// With only threshold 1 given, later ones follow as 2, 3, 4: one kill gives C and 1/2 of
		// the bar, then B at 2/3, A at 3/4, and S fills it.
		float[] bar = { 0.5f, 2 / 3f, 0.75f, 1 };
		for (int i = 0; i < 4; i++)
		{
			level.RegisterKill(null);
			Run(1);
			Assert.Equal(ranks[i], Label("CurrentRank"));
			Assert.Equal(bar[i], Find<UISlider>().sliderValue, 4);
		}
		Assert.Equal("", Label("NextRank"));
		level.levelComplete = true;
		Run(1);
		Assert.Equal("S", GameManager.rank);
	}

	[Fact]
	public void AWeaponRefusesToFireDuringItsCooldown()
	{
		Player p = StartLevel("Level 1");
		Assert.True(p.standardWeapon.Fire(p.motor));
		Assert.False(p.standardWeapon.Fire(p.motor));
		// Still refused 29 frames after the shot, yet allowed by 31.
		Run(29);
		Assert.False(p.standardWeapon.Fire(p.motor));
		Run(2);
		Assert.True(p.standardWeapon.Fire(p.motor));
	}

	[Fact]
	public void HungerAndExecutionCountOnlyTheListedTypes()
	{
		Player p = StartLevel("HungerLevel");
		var hunger = (HungerLevelManager)GameManager.Level;
		hunger.enemyTypesToEat = new Enemy[] { Find<Kamikaze>() };
		hunger.RegisterEaten(Find<BasicEnemy>());
		// An unlisted type leaves the base speed 10; a listed one adds 5 here but only 1 per kill
		// in the execution level below.
		Assert.Equal(10, p.motor.ForwardSpeed);
		hunger.RegisterEaten(Find<Kamikaze>());
		Assert.Equal(15, p.motor.ForwardSpeed);

		p = StartLevel("Level 1");
		var execution = (ExecutionLevelManager)GameManager.Level;
		execution.enemyTypesToKill = new Enemy[] { Find<Snake>() };
		execution.RegisterKill(Find<Kamikaze>());
		Assert.Equal(10, p.motor.ForwardSpeed);
		execution.RegisterKill(Find<Snake>());
		Assert.Equal(11, p.motor.ForwardSpeed);
	}

	[Fact]
	public void TheCollectionLevelSparesAHitInItsFirstTwoSeconds()
	{
		Player p = StartLevel("CollectionLevel");
		// A hit at 118 frames is spared; at 121 it kills within 10 frames.
		Run(118);
		p.gameObject.SendMessage("Hit");
		Assert.False(p.isDead());
		Run(3);
		p.gameObject.SendMessage("Hit");
		Run(10);
		Assert.True(p.isDead());
	}
}
