/*
 * Plays the animation clip named signmarkanim on the object's Animation component.
 */
using UnityEngine;

public class SignMark : MonoBehaviour {
    public void PlayEffect() {
        transform.GetComponent<Animation> ( ).Play ( "signmarkanim" );
    }
}
