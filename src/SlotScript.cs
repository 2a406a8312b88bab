/*
 * For a slot that is not a banner, sets its scale from the chooser's translating curve at its
 * local x, so size depends on where it sits, and spins its first child while it is chosen.
 */
using UnityEngine;

public class SlotScript : MonoBehaviour {
    public ChooseScript cs;
    public BannerScript bs;
    public bool bBanner;
    Vector3 lastPos = new Vector3 ( 0 , 0 , 0 );
    public bool bChosen;

    void Start() {
       
    }

    void Update() {
        if (!bBanner) {
            if (bChosen) {
                transform.GetChild ( 0 ).RotateAroundLocal ( Vector3.up , 0.05f );
            }
            float trans = cs.translating.Evaluate ( transform.localPosition.x );
            transform.localScale = new Vector3 ( trans , trans , trans );
        }

    }
}
