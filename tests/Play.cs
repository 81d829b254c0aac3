using System.Linq;
using SplineUtilities;
using UnityEngine;
using Xunit;

// The scripts and the engine stand-in keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from a fresh engine with the example's scenes, and plays frames.</summary>
public abstract class Play
{
	protected Play()
	{
		Scenes.Register();
		Engine.Reset();
		GameManager.ResetGame();
	}

	protected static void Run(int frames, params string[] input)
	{
		Engine.Release();
		foreach (string i in input)
			Engine.Press(i);
		for (int f = 0; f < frames; f++)
			Engine.Frame();
		Assert.Empty(Engine.Errors);
	}

	protected static T Find<T>() { return All<T>().FirstOrDefault(); }
	protected static T[] All<T>() { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	protected static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
	protected static string Scene { get { return Application.loadedLevelName; } }

	/// <summary>Loads a level and presses its start button.</summary>
	protected static Player StartLevel(string scene)
	{
		Engine.Load(scene);
		Run(1);
		GameObject.Find("Level").SendMessage("StartLevel");
		Run(1);
		return Find<Player>();
	}

	/// <summary>Leaves only the given enemy, collectable or obstacle in play beside the player.</summary>
	protected static void Only(params Component[] keep)
	{
		foreach (Collider c in All<Collider>().Where(c => !(c is MeshCollider) && !c.GetComponent<Player>() && !keep.Contains(c.GetComponent<Enemy>() ?? (Component)c.GetComponent<Collectable>() ?? c)))
			c.gameObject.SetActive(false);
	}

	/// <summary>Puts a wall rider the given distance ahead of the player, at the player's angle.</summary>
	protected static void Ahead(Component thing, Player player, float distance)
	{
		Spline spline = GameManager.Level.spline;
		float p = SplineUtils.WrapValue(player.motor.TimeParam + distance / spline.Length, 0, 1, WrapMode.Loop);
		thing.transform.position = spline.GetPositionOnSpline(p) + spline.GetOrientationOnSpline(p) * player.motor.RelativeSplineToEntity * 3;
		thing.GetComponent<WallRiderMotor>().Restart();
	}
}
