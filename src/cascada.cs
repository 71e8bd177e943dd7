/*
 * Runs a waterfall sequence. OnFill raises the upper water, and OnDamBroken pushes the floodgate
 * body, starts the vertical flow, raises the lower water and then shows the splashes. The two
 * coroutines work in either order: breaking the dam before the water passes the critical height
 * only records the break, and OnFill restarts OnDamBroken once it crosses that height.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] 
public class cascada : MonoBehaviour {
	public cascadaApaVert apaVerticala;
	public GameObject stropiJos1;
	public GameObject stropiJos2;
	public GameObject apaJos;
	public GameObject apaSus;
	public float DeltaYApaJos = 20;
	public float DeltaYApaSus = 20;
	public float DeltaYApaSusCritic = 4;
	public float vitezaUmplere = 4;
	public Rigidbody stavila;
	public Vector3 fortaApei = new Vector3(0, 1300, 9000);
	public bool isFilledAtStart = false;

	public Renderer rendererDig;
	public Renderer rendererPiciorDig;
	/// <summary>
	/// After the break, Update hides both dam renderers once this one-second delay runs out,
	/// whether or not water flows.
	/// </summary>
	float timerHideDam = 1;
	float yApaJosInitial = 0;
	float yApaSusInitial = 0;
	bool isFilled = false;
	bool isDamBroken = false;

	GameController gameController;

	// Use this for initialization
	public void Start () {
		yApaJosInitial = apaJos.transform.position.y;
		yApaSusInitial = apaSus.transform.position.y;
		gameController = GameObject.FindWithTag("Player").GetComponent<GameController>();
		if(isFilledAtStart)
			isFilled = true;
	}
	
	public IEnumerator OnFill() {
		// Water rises vitezaUmplere units per second: with the defaults of 4 and 20, the upper
		// level takes 5 s and crosses the critical 4 units after about 1 s.
		while(apaSus.transform.position.y < DeltaYApaSus + yApaSusInitial) {
			Vector3 pos = apaSus.transform.position;
			pos.y = apaSus.transform.position.y + vitezaUmplere * Time.deltaTime;
			apaSus.transform.position = pos ;
			if(!isFilled && apaSus.transform.position.y > yApaSusInitial + DeltaYApaSusCritic) {
				isFilled = true;
				if(isDamBroken)
					StartCoroutine(OnDamBroken());
			}
			yield return null;
		}
	}
	public void Update () {
		if(isDamBroken) {
			if(timerHideDam > 0)
				timerHideDam -= Time.deltaTime;
			else {
				rendererDig.enabled = false;
				rendererPiciorDig.enabled = false;
			}
		}
	}
	
	public IEnumerator OnDamBroken() {
		isDamBroken = true;
		// An early break stops here with isDamBroken already set, which is the flag OnFill checks.
		if(!isFilled)
			yield break;
	
		gameController.OnWaterfallStart();
		StartCoroutine(apaVerticala.StartFlow());

		// Called once, so the water's push acts on the floodgate for a single physics step.
		stavila.AddForce(fortaApei);

		while(apaJos.transform.position.y < DeltaYApaJos + yApaJosInitial) {
			Vector3 pos = apaJos.transform.position;
			pos.y = apaJos.transform.position.y + vitezaUmplere * Time.deltaTime;
			apaJos.transform.position = pos ;
			yield return null;
		}
		// The splashes appear only after the lower water reaches its full height.
		stropiJos1.SetActive(true);
		stropiJos2.SetActive(true);
	}
}
