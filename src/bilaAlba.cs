/*
 * Handles an XP orb that the Player collects by touching it. Start caches the child particle
 * system, the Player's hud and transform, and the material's _Fadein value. Until collected,
 * Update pulls the orb horizontally toward a nearby Player. A Player collision or OnHitLosePlane
 * stops its physics, plays the burst and sets isDieing, after which Update hides the orb and
 * destroys it once the alpha countdown drops below zero.
 */
using System;
using UnityEngine;

[Serializable]
public class bilaAlba : MonoBehaviour
{
	public bilaAlba()
	{
		xpAmmount = 30;
		activationRadius = 3f;
		activationDeltaHeight = 0.01f;
		magneticAttraction = 0.4f;
		alpha = 1f;
	}

	public AudioClip soundTaken;

	public int xpAmmount;

	public Color textOutlineColor;

	public float activationRadius;

	public float activationDeltaHeight;

	public float magneticAttraction;

	private ParticleSystem explEmitter;

	private AudioSource myAudioSource;

	private float alpha;

	private bool isDieing;

	private Material mat;

	private bool xpGiven;

	private hud theHud;

	private Transform playerTransf;

	public virtual void SetReward(int reward)
	{
		xpAmmount = reward;
	}

	public virtual void Start()
	{
		var particles = transform.Find("particles");
		if (particles)
		{
			explEmitter = particles.GetComponent<ParticleSystem>();
		}
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();

		playerTransf = GameObject.FindWithTag("Player").transform;

		if (GetComponent<Renderer>())
		{
			mat = GetComponent<Renderer>().material;
		}
		if (mat)
		{
			alpha = mat.GetFloat("_Fadein");
		}
		else
		{
			alpha = 0f;
		}

		myAudioSource = gameObject.GetComponent<AudioSource>();
	}

	public virtual void OnHitLosePlane()
	{
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Collider>().enabled = false;
		isDieing = true;
		if (explEmitter)
		{
			explEmitter.Play();
		}
		// Setting xpGiven here means an orb lost this way never shows a reward, even if a
		// collision follows.
		xpGiven = true;
	}

	public virtual void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Collider>().enabled = false;

			if (myAudioSource)
			{
				myAudioSource.pitch = UnityEngine.Random.Range(0.7f, 0.8f);
				myAudioSource.PlayOneShot(soundTaken, 1f);
			}
			isDieing = true;
			if (explEmitter)
			{
				explEmitter.Play();
			}

			if (!xpGiven)
			{
				xpGiven = true;
				// Positive amounts get an explicit plus sign; negative ones already print their
				// minus, so -5 shows as "-5 XP".
				if (xpAmmount > 0)
				{
					theHud.showReward("+" + xpAmmount + " XP", transform.position, hud.RewardType.XP, xpAmmount, textOutlineColor);
				}
				else
				{
					theHud.showReward(xpAmmount + " XP", transform.position, hud.RewardType.XP, xpAmmount, textOutlineColor);
				}
			}
		}
	}

	public virtual void DestroyMe()
	{
		Destroy(gameObject);
	}

	public virtual void Update()
	{
		if (isDieing)
		{
			// Here alpha only counts down and is not written to the material; from 1 it reaches
			// zero in about half a second.
			alpha -= 2 * Time.deltaTime;
			if (GetComponent<Renderer>())
			{
				GetComponent<Renderer>().enabled = false;
			}
			if (!(alpha >= 0))
			{
				alpha = 0f;
				DestroyMe();
			}
			return;
		}
		if (activationRadius != 0)
		{
			var direction = playerTransf.position - transform.position;
			var sqrMagnitude = direction.sqrMagnitude;
			if (!(Mathf.Abs(direction.y) >= activationDeltaHeight))
			{
				// This compares the squared distance with activationRadius, so the default of 3
				// pulls only within about 1.73 units.
				if (!(sqrMagnitude >= activationRadius))
				{
					// Dividing by the squared distance scales the force by 1/distance, so the pull
					// grows as the orb gets closer. The offset goes from the orb to the player.
					direction /= sqrMagnitude;
					direction.y = 0f;
					GetComponent<Rigidbody>().AddForce(direction * magneticAttraction);
				}
			}
		}
	}
}
