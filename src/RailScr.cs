/*
 * Caches the object's Animator when it starts and lets callers set its rotateIndex parameter to 4.
 */
using UnityEngine;

public class RailScr : MonoBehaviour {
    Animator floorAnim;

    void Start() {
        floorAnim = GetComponent<Animator> ( );
    }

    void Update() {

    }

    public void SetAnimState() {
        floorAnim.SetInteger ( "rotateIndex" , 4 );
    }

}
