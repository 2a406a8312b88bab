/*
 * Requests the next track: endless mode picks a difficulty from the elapsed timeCount, and level
 * mode takes the next fixed track.
 */
using UnityEngine;

public class WaypointScr : MonoBehaviour {
    static float t;

    void Start() {

    }

    void Update() {

    }

    void EndlessMode() {
        // Thresholds of 10 and 30 give difficulties 0, 1 and 2; for example, a timeCount of 25
        // asks for difficulty 1.
        if (GameControl.instance.timeCount < 10)
            GameControl.instance.SetRandTrack_new ( 0 );
        else if (GameControl.instance.timeCount < 30)
            GameControl.instance.SetRandTrack_new ( 1 );
        else
            GameControl.instance.SetRandTrack_new ( 2 );
    }

    void LevelMode() {
        GameControl.instance.SetNextTrack ( );
    }

}
