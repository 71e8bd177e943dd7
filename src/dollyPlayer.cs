/*
 * Pulls this rigidbody toward the player while both are at nearly the same height and close
 * together, unless the player is invisible.
 */
using UnityEngine;

[System.Serializable]
public class dollyPlayer : MonoBehaviour {
    public float activationRadius = 3;
    public float activationDeltaHeight = 0.01f;
    public float magneticAttraction = 0.4f;

    private GameController gameController;
    private Transform playerTransf;

    public virtual void FixedUpdate () {
        if(gameController.isPlayerInvisible()) return;
        var vect = playerTransf.position - transform.position;
        var qm = vect.sqrMagnitude;
        // activationRadius is compared with the squared distance, so the default 3 means about
        // 1.73 units.
        if(Mathf.Abs(vect.y) < activationDeltaHeight)
            if(qm < activationRadius){
                // Within 1 unit the vector is divided by its squared length, giving length
                // 1/distance: at 0.5 units away it becomes 2.
                if(1 >= qm) vect /= qm;
                rigidbody.AddForce(vect * magneticAttraction);
            }
    }

    public virtual void Start () {
        playerTransf = GameObject.FindWithTag("Player").transform;
        gameController = GameObject.FindWithTag("Player").GetComponent<GameController>();
    }
}
