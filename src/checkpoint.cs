/*
 * Marks a respawn point that turns from red to green when the player touches it. On entry it
 * flushes the save, plays its sound and registers its position with the GameController. Start
 * tints it red and subscribes SavepointHook to the SavepointMgr on the Player-tagged object. When
 * that hook is called for another checkpoint's position, this one goes back to red and restarts
 * its particles.
 */
using UnityEngine;

[System.Serializable]
public class checkpoint : MonoBehaviour {
	private AudioSource myAudioSource;
    private GameController gameController;
    public ParticleSystem emitorPart;
    private Color color;
    private Material mat;
	private hud theHud;
	public Color textOutlineColor;
	private bool bActivated;
	
    public virtual void Start () {
	    mat = renderer.material;
	    color = mat.GetColor("_TintColor");
	    color.g = 0;
	    color.r = 1;
		color.a = 1;
	    mat.SetColor("_TintColor", color);
        gameController = GameObject.FindWithTag("Player").GetComponent<GameController>();
		theHud = GameObject.FindWithTag("Player").GetComponent<hud>();
	    myAudioSource = gameObject.GetComponent<AudioSource>();
        if (emitorPart) emitorPart.Play();
		GameObject.FindWithTag("Player").GetComponent<SavepointMgr>().RegisterListener(this.gameObject, "SavepointHook", 0, this);
    }
	
	public virtual void SavepointHook(object obj) {
		  // The notice carries a position as a string, and a notice carrying this checkpoint's own
		  // position string is ignored, so this checkpoint stays green.
		  if((obj as string) == this.transform.position.ToString())
		  	return;	//I'm savepoint
		  
	    color.g = 0;
	    color.r = 1;
		color.a = 1;
	    mat.SetColor("_TintColor", color);
        if (emitorPart) emitorPart.Play();
	}
	
    public virtual void OnTriggerEnter (Collider other) {
        if (other.gameObject.CompareTag("Player")) {
			// The save is flushed on every entry, while the SAVED reward below shows only on this
			// instance's first entry.
			fs.FlushSave();
		    myAudioSource.Play();
            if (gameController) {
				if (emitorPart) emitorPart.Stop();
                gameController.RegisterCheckPoint(transform.position);
                color.g = 0.8f;
                color.r = 0;
                mat.SetColor("_TintColor", color);
            }
			if(!bActivated){
				theHud.showReward("SAVED", transform.position, -1, 0, textOutlineColor);
				bActivated = true;
			}
        }
    }
}
