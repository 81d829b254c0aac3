/*
 * Player controller for a wall-riding character: it reads input to steer, fire and eat, and a
 * small state machine decides which of these are allowed. Eating runs as a coroutine that opens
 * the mouth and waits for OnTriggerEnter to report a grabbed enemy; a grab tints the mesh with the
 * enemy's colour and may switch the special weapon. That tint works as ammo: special shots fire
 * only while the colour is not white, and each shot runs the fade-to-white tween for 0.1 s. Hits
 * flash the mesh through hitTween, and Kill plays an explosion that slows the motor to a halt.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[RequireComponent(typeof(WallRiderMotor))]
[RequireComponent(typeof(AudioSource))]
public class Player : MonoBehaviour
{
	public WallRiderMotor motor;
	public float startingSpeed = 10.0f;
	public float maxSpeed = 50.0f;
	public float turnSpeed = 15.0f;
	public Weapon[] specialWeapons;
	public Weapon standardWeapon;
		
	public ParticleSystem explosion;
	public AudioClip explosionSound;
	public AudioClip bumpSound;
	public AnimationCurve hitAnimationCurve;

	public ParticleEmitter bloodEmitter;
	public ParticleRenderer bloodRenderer;

	private enum State {Playing, Dying, Respawning, Grabbing, Eating, Hit, LevelComplete};
	private State currentState;
	
	private int currentSpecialWeapon;
	private Tweener hitTween;
	private Tweener fadeWhiteTween;
	private bool successfulGrab;
	private Animation eatAnimation;
	private SkinnedMeshRenderer playerMeshRenderer;

	void Awake ()
	{
		motor = GetComponent<WallRiderMotor>();
		playerMeshRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		Color newColor = playerMeshRenderer.material.color;
		newColor.a = 0.2f;	
		// Built paused and kept after completion so it can be replayed; two yoyo loops fade alpha
		// to 0.2 and back, then PostHitCallback runs.
		hitTween = HOTween.To(playerMeshRenderer.material, 0.1f, new TweenParms().Prop("color", newColor).Loops(2, LoopType.Yoyo).Pause().AutoKill(false).OnComplete(PostHitCallback));
		fadeWhiteTween = HOTween.To(playerMeshRenderer.material, 1f, "color", Color.white);
		eatAnimation = transform.FindChild("WBCMesh").animation;
	}

	void Start ()
	{
		motor.ForwardSpeed = startingSpeed;
	}

	void Update ()
	{
		if(currentState == State.Playing)
		{
			if(Input.GetButton ("Fire1") && !GameManager.Level.disabledShooting)
			{
				bool fired = standardWeapon.Fire(motor);
				if(fired && standardWeapon.shootSound != null)
				{
					audio.PlayOneShot(standardWeapon.shootSound);
				}
			}
			if(Input.GetButton ("Fire2") && !GameManager.Level.disabledShooting)
			{
				Weapon weapon = GetCurrentWeapon ();
				// A non-white tint means special ammo is left; once the fade reaches white, Fire2
				// falls back to the standard weapon.
				if(playerMeshRenderer.material.color != Color.white)
				{
					bool fired = weapon.Fire(motor);
					if(fired)
					{
						if(weapon.shootSound != null)
						{
							audio.PlayOneShot(specialWeapons[currentSpecialWeapon].shootSound);
						}
						if(playerMeshRenderer.material.color != Color.white)
						{
							// Each special shot advances the 1 s fade by 0.1 s, so about ten shots
							// bring the colour to white.
							StartCoroutine(PlayTweenForSeconds(fadeWhiteTween, 0.1f));
						}
					}
				}
				else
				{
					bool fired = standardWeapon.Fire(motor);
					if(fired && standardWeapon.shootSound != null)
					{
						audio.PlayOneShot(standardWeapon.shootSound);
					}
				}
			}
			if(Input.GetButtonDown("Jump") && currentState == State.Playing && !GameManager.Level.disabledEating)
			{
				StartCoroutine(Eat ());
			}
		}

		
		// Steering is locked only while grabbing; in every other state, Dying included, the axis
		// still sets sideways speed.
		if(currentState != State.Grabbing)
		{
			motor.HorizontalSpeed = turnSpeed * Input.GetAxis("Horizontal");
		}
		else
		{
			motor.HorizontalSpeed = 0;
		}

	}

	IEnumerator Eat()
	{
		// In Grabbing, OnTriggerEnter swallows enemies instead of taking hits.
		currentState = State.Grabbing;
		successfulGrab = false;
		
		
		eatAnimation.Play ("Open");

		// Tilts the character 80 degrees on x over 0.5 s while stretching it; the tween after the
		// release undoes the tilt.
		HOTween.To(motor, 0.5f, new TweenParms().Prop ("rotationOffset", new Vector3(motor.rotationOffset.x - 80, motor.rotationOffset.y, motor.rotationOffset.z)));
		HOTween.To(transform, 0.3f, "localScale", new Vector3(1.5f, 2.0f, 1.0f));
		
		// Waits for the Open animation to end or a grab to happen; if nothing was grabbed the
		// mouth closes, and a grab can still land while it closes.
		while(eatAnimation.isPlaying && !successfulGrab)
		{
			yield return null;
		}
		
		if(!successfulGrab)
		{
			eatAnimation.Play ("Close");
		}

		while(eatAnimation.isPlaying && !successfulGrab)
		{
			yield return null;
		}
		
		if(successfulGrab)
		{
			currentState = State.Eating;
			eatAnimation.CrossFade("Chew");
			bloodEmitter.gameObject.SetActive(true);
			while(eatAnimation.isPlaying)
			{
				yield return null;
			}
			bloodEmitter.gameObject.SetActive(false);
		}
		else
		{
			currentState = State.Playing;
		}
		eatAnimation.Play("Release");
		HOTween.To(motor, 0.5f, new TweenParms().Prop ("rotationOffset", new Vector3(motor.rotationOffset.x + 80, motor.rotationOffset.y, motor.rotationOffset.z)));
		HOTween.To(transform, 0.5f, "localScale", new Vector3(1.0f, 1.0f, 1.0f));

		yield return new WaitForSeconds(0.5f);

		// Only Grabbing or Eating goes back to Playing here; a Hit or Dying set while the release
		// played is left alone.
		if(currentState == State.Eating || currentState == State.Grabbing)
		{
			currentState = State.Playing;
		}
	}


	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer ("Enemy"))
		{
			Enemy enemy = other.GetComponent<Enemy>();
			if(currentState == State.Grabbing)
			{
				// An enemy that is already inactive does not count as a grab.
				if( other.gameObject.activeSelf)
				{
					other.gameObject.SendMessage("QuickKill");
					successfulGrab = true;
				}
				if(enemy)
				{
					bloodRenderer.material.SetColor("_TintColor", enemy.Renderer.material.color);
					HOTween.To(playerMeshRenderer.material, 1f, "color", enemy.Renderer.material.color);
					fadeWhiteTween.Kill();
					// The old fade is killed and a new one made paused, so it advances only
					// through PlayTweenForSeconds, spending the enemy colour as ammo.
					fadeWhiteTween = HOTween.To(playerMeshRenderer.material, 1f, new TweenParms().Prop("color", Color.white).Pause(true).Ease(EaseType.EaseInQuad));
					// An out-of-range value such as -1 keeps the current special weapon.
					if(enemy.specialWeapon >= 0 && enemy.specialWeapon < specialWeapons.Length)
					{
						currentSpecialWeapon = enemy.specialWeapon;
					}
				}
			}
			else if(currentState != State.Eating)
			{
				Hit ();
			}
		}
		else if(other.gameObject.layer == LayerMask.NameToLayer ("Obstacle"))
		{
			Hit ();
		}
	}

	void Hit()
	{
		currentState = State.Hit;
		GameManager.Level.RegisterPlayerHit();
		if(currentState != State.Dying)
		{
			// A flash already running is not restarted; a paused one is replaced by a faster
			// flash, 0.05 s per leg, down to alpha 0.
			if(hitTween.isPaused)
			{
				Color newColor = playerMeshRenderer.material.color;
				newColor.a = 0;
				hitTween.Kill();
				hitTween = HOTween.To(playerMeshRenderer.material, 0.05f, new TweenParms().Prop("color", newColor).Loops(2, LoopType.Yoyo).Pause().AutoKill(false).OnComplete(PostHitCallback));
				
				hitTween.Play();
			}
			audio.PlayOneShot(bumpSound);
		}
	}

	public void Kill()
	{
		currentState = State.Dying;
		StartCoroutine(Explode ());
	}

	IEnumerator Explode ()
	{
		currentState = State.Dying;
		collider.enabled = false;
		explosion.Play ();
		if(explosionSound)
		{
			audio.PlayOneShot(explosionSound);
		}

		// Slows by a third of the starting speed each second, so any speed stops in 3 s (30 drops
		// to 0), while alpha fades out over the first second.
		float stoppingSpeed = motor.ForwardSpeed / 3.0f;
		float alpha = 1;
		while(motor.ForwardSpeed > 0)
		{
			motor.ForwardSpeed = Mathf.Max (motor.ForwardSpeed - Time.deltaTime * stoppingSpeed, 0);
			alpha = Mathf.Max (alpha - Time.deltaTime, 0);
			SetRendererAlpha(alpha);
			yield return null;
		}
		GameManager.Level.levelComplete = true;
	}

	void SetRendererAlpha(float alpha)
	{
		Color color = playerMeshRenderer.material.color;
		color.a = alpha;
		playerMeshRenderer.material.color = color;
	}

	public Weapon GetCurrentWeapon()
	{
		return specialWeapons[currentSpecialWeapon];
	}

	public bool isDead()
	{
		return currentState == State.Dying;
	}

	void PostHitCallback()
	{
		// Rewinding puts the material colour back where the flash started.
		hitTween.Rewind();
		// A death during the flash is kept.
		if(currentState != State.Dying)
		{
			currentState = State.Playing;
		}
	}

	IEnumerator PlayTweenForSeconds(Tweener tween, float seconds)
	{
		// Plays the tween for a slice of time and pauses it, so repeated calls move it forward in
		// steps.
		tween.Play();
		yield return new WaitForSeconds(seconds);
		tween.Pause();
	}
}
