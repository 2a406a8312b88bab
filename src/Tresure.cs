/*
 * When the player touches it, drops one trackElement[1] into a random free or trap lane of each of
 * the 15 rows starting at the base row, then destroys itself. SetBase must be called first to give
 * the base row.
 */
using UnityEngine;

public class Tresure : MonoBehaviour {
    Transform baseGrid;
    void Start() {

    }

    void Update() {

    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            int basei = baseGrid.GetSiblingIndex();
            for (int i = 0; i < 15; i++) {
                // Rows that would lie past the parent's last child are skipped.
                if (basei+i >= 0 && basei + i <= baseGrid.parent.childCount - 1) {
                    Transform tb = baseGrid.parent.GetChild ( basei + i );
                    bool full = true;
                    for (int j = 0; j < 4; j++) {
                        // A row is full when all four lanes hold a first child not tagged Trap;
                        // full rows get nothing, so in any other row the retry loop below is sure
                        // to find a lane.
                        full &= (tb.GetChild ( j ).childCount > 0 && tb.GetChild ( j ).GetChild ( 0 ).tag != "Trap");
                    }
                    if (!full) {
                        int rand;
                        do {
                            rand = UnityEngine.Random.Range ( 0 , 4 );
                        } while (tb.GetChild ( rand ).childCount > 0 && tb.GetChild ( rand ).GetChild ( 0 ).tag != "Trap");
                        Instantiate ( GameControl.instance.trackElement[1] , tb.GetChild ( rand ) );
                    }
                }
            }
            Destroy ( gameObject );
        }
    }

    public void SetBase(Transform bs) {
        baseGrid = bs;
    }
}
