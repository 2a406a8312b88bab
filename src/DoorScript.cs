using System.Collections;
using UnityEngine;

public class DoorScript : MonoBehaviour {
    Transform baseGrid;

    public void SetBase(Transform bs) {
        baseGrid = bs;
    }

    /// <summary>
    /// The player passes into the transition stage, and nothing hurts it until the stage ends.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        PlayerScript ps = other.GetComponent<PlayerScript> ( );
        if (ps != null && ps.state == PlayerScript.PlayerState._Normal) {
            ps.state = PlayerScript.PlayerState._Trans;
            GameControl.instance.SetTransStageOn ( );
            StartCoroutine ( WaitStageEnd ( ps ) );
        }
    }

    IEnumerator WaitStageEnd(PlayerScript ps) {
        while (GameControl.instance.turnBG.activeSelf)
            yield return null;
        ps.state = PlayerScript.PlayerState._Normal;
    }
}
