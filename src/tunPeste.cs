/*
 * Spawns a random ammo prefab at a set interval while shooting is on: always if continuousShoot is
 * set, otherwise only while a Player-tagged collider is inside this trigger. Each shot is its own
 * coroutine that picks prefab, scale, offset and rotation, may set a bilaAlba reward from the
 * scale, and destroys the object after fAmmoLifetime seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using Random=UnityEngine.Random;

[Serializable]
public class tunPeste : MonoBehaviour {
	public float freqency = 1; // how many shots per second
	public GameObject[] ammo;
	public float fAmmoLifetime = 2;
	public float fMaxDistantaSpawn = 2;
	public Vector3 axaSpawn = new Vector3(1,0,0);
	public float rotAngleMin = 110;
	public float rotAngleMax = 250;
	public Vector3 rotAxis = new Vector3(0,-1,0.5f);
	public float randomScaleMin = 0.2f;
	public float randomScaleMax = 1;
	
	public bool continuousShoot = true;
	
	private float counterShoot = -1;
	private bool bIsShooting;
	
	public void Start() {
		if (continuousShoot)
			bIsShooting = true;
	}
	
	public void OnTriggerEnter (Collider other) {
		if (!continuousShoot && other.gameObject.CompareTag("Player"))
			bIsShooting = true;
	}
	
	public void OnTriggerExit (Collider other) {
		if (!continuousShoot && other.gameObject.CompareTag("Player"))
			bIsShooting = false;
	}
	
	public IEnumerator Shoot() {
		float scale;
		
		// Flooring a value below Length-0.5 yields an index from 0 to Length-1.
		float index = Mathf.Floor(Random.Range(0, ammo.Length-0.5f));
		
		if (randomScaleMin == randomScaleMax)
			scale = randomScaleMin;
		else
			scale = Random.Range(randomScaleMin, randomScaleMax);
		
		float angle = rotAngleMin;
		if (rotAngleMin != rotAngleMax)
			angle = Random.Range(rotAngleMin, rotAngleMax);
		
		GameObject spawned = Spawner.Spawn(ammo[(int)index],
			transform.position + Random.Range(0, fMaxDistantaSpawn) * axaSpawn,
			Quaternion.AngleAxis(angle, rotAxis),
			new Vector3(scale, scale, scale)
		);
		
		bilaAlba rewardObj = spawned.GetComponent<bilaAlba>();
		if (rewardObj && randomScaleMin != randomScaleMax)
			rewardObj.SetReward((int)(10 * (scale-randomScaleMin)/(randomScaleMax - randomScaleMin) + 10));
		
		yield return new WaitForSeconds(fAmmoLifetime);
		
		DestroyObject(spawned);
	}
	
	public void Update() {
		if (bIsShooting) {
			if (counterShoot < 0) {
				StartCoroutine(Shoot());
				// The 0.1 keeps a zero frequency from dividing by zero; freqency 1 gives a gap of
				// about 0.91 s.
				counterShoot = 1/(0.1f + freqency);
			} else {
				counterShoot -= Time.deltaTime;
			}
		}
	}
}
