/*
 * Holds an ordered list of waypoint transforms and a current index that AdvanceToNextWaypoint
 * moves, either wrapping around or bouncing between the ends. GetNextWaypoint advances and returns
 * the new waypoint, falling back to the passed transform when the index is -1, and
 * GetClosestWaypoint resets the index to the nearest waypoint so later advances continue from
 * there.
 */
using UnityEngine;

[System.Serializable]
public class waypointPath : MonoBehaviour {
	
	public bool isCircular = true;
	
	/// <summary>
	/// -1 means no waypoint chosen yet; the first advance then moves to index 0.
	/// </summary>
	public int currentWaypoint = -1;
	private bool gotoDestination = true;
	public Transform[] Waypoints;
	
	public int AdvanceToNextWaypoint() {
                if (Waypoints.Length == 0)
                {
                        return -1;
                }
                if (Waypoints.Length == 1)
                {
                        // With one waypoint the index alternates between 0 and -1, so
                        // GetNextWaypoint alternates between that waypoint and its argument.
                        if (currentWaypoint == -1)
                                currentWaypoint = 0;
                        else
                                currentWaypoint = -1;
                }
                else
                {
                        if (isCircular)
                                currentWaypoint = (currentWaypoint + 1) % Waypoints.Length;
                        else
                        {
                                // pong
                                if (gotoDestination) {
                                        currentWaypoint ++;
                                        if (currentWaypoint >= Waypoints.Length) {
                                                gotoDestination = false;
                                                // Stepping past the end bounces back to the
                                                // second-to-last; with 4 waypoints the index goes 2,
                                                // 3, then 4 becomes 2.
                                                currentWaypoint -= 2;
                                        }
                                }
                                else {
                                        currentWaypoint --;
                                        if (currentWaypoint < 0) {
                                                gotoDestination = true;
                                                // At the start, -1 becomes 1, so index 0 is visited
                                                // once per bounce.
                                                currentWaypoint = 1;
                                        }
                                }
                        }
                }
                return 0;
        }

        public Transform GetNextWaypoint(Transform from) {
                AdvanceToNextWaypoint();
                return currentWaypoint >= 0 ? Waypoints[currentWaypoint] : from;
        }

        public Transform GetClosestWaypoint(Transform from) {
                if (Waypoints.Length == 0)
                        return from;

                int i=1;
                int saveClosestWayPoint=0;
                float distance = Vector3.Distance(from.position, Waypoints[0].position);
                float tempDistance;
                
                for (; i < Waypoints.Length; i++) {
                        tempDistance = Vector3.Distance(from.position, Waypoints[i].position);
                        if ( tempDistance < distance){
                                distance = tempDistance;
                                saveClosestWayPoint = i;
        
                        }
                }
                currentWaypoint = saveClosestWayPoint;
                return Waypoints[currentWaypoint];
        }

}
