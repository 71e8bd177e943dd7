/*
 * Runs a timed invisibility power for the player. Apply makes the player invisible through the
 * GameController and starts a timer, and Update counts the timer down. When the timer runs out,
 * Update calls RemoveInvisibility, which restores visibility and starts the HUD cooldown.
 * GetPercentRemaining and GetTextDuration report the timer for display and return zero or empty
 * while no effect runs.
 */
using UnityEngine;

[System.Serializable]
public class invizibilitate : MonoBehaviour {
    public AudioSource myAudioSource;
    public AudioClip soundApply;
    private bool isInProgress;
    private GameController gameController;
    private hud theHud;
    private float timerInvi = -1;
    private float timerInviMax = 1;

    public virtual void Start () {
        gameController = GameObject.FindWithTag("Player").GetComponent<GameController>();
        theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
    }

    public virtual float GetPercentRemaining () {
        // Max keeps the fraction from going below 0 when the last frame takes the timer slightly
        // negative.
        return timerInvi >= 0 && isInProgress ? Mathf.Max(0, timerInvi / timerInviMax) : 0;
    }

    public virtual string GetTextDuration () {
        return (timerInvi >= 0 && isInProgress ? Mathf.Ceil(timerInvi) + "s" : "");
    }

    public virtual void RemoveInvisibility () {
        StartCoroutine(gameController.makePlayerVisible());
        isInProgress = false;
        theHud.coolDownInvisib();
    }

    public virtual void Apply () {
        // A second Apply during an active effect is ignored and does not extend the timer.
        if(isInProgress) return;
        isInProgress = true;
        StartCoroutine(gameController.makePlayerInvisible());
        // The duration doubles with each inventory level: level 0 gives 0.5 s and level 3 gives 4
        // s.
        timerInvi = 0.5f * (1 << inventory.getNivelInvi());
        timerInviMax = timerInvi;
    }

    public virtual void UpdateInvisibility () {
        if(isInProgress){
            StartCoroutine(gameController.makePlayerInvisible());
        }
    }

    // Update is called once per frame
    public virtual void Update () {
        // The effect ends on the first frame after the timer reaches zero or below.
        if(timerInvi > 0){
            timerInvi -= Time.deltaTime;
        }else if(isInProgress){
            isInProgress = false;
            RemoveInvisibility();
        }
    }
}
