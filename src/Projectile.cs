/*
 * Base projectile: on entering a trigger on the Enemy layer it sends a Damage message and, by
 * default, destroys itself at once; subclasses change that ending through Kill.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public float damage;
	public bool destroyOnImpact = true;

	protected virtual void Start ()
	{
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer ("Enemy"))
		{
			other.gameObject.SendMessage("Damage", damage);
			if(destroyOnImpact)
			{
				Kill (0);
			}
		}
	}

	public virtual void Kill(float timeToLive)
	{
		Destroy(gameObject, timeToLive);
	}
}
