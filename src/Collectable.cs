using UnityEngine;

/// <summary>
/// An item that rides the tunnel wall and is picked up when the player touches it.
/// </summary>
[RequireComponent(typeof(WallRiderMotor))]
public class Collectable : MonoBehaviour
{
	public WallRiderMotor motor;

	/// <summary>
	/// This runs in Awake, so motor is set before Instantiate returns and the spawner can set its
	/// speed.
	/// </summary>
	void Awake ()
	{
		motor = GetComponent<WallRiderMotor>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Player>())
		{
			GameManager.Level.RegisterPickup(this);
			Destroy(gameObject);
		}
	}
}
