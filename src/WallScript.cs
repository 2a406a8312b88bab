/*
 * Controls a wall: its Animation plays once, the first frame the wall's screen x is below the
 * screen width, its child Animator's bPlay flag tracks whether the player is within a short ray in
 * front, and PlayShrink followed by OnEndofShrink removes it.
 */
using UnityEngine;

public class WallScript : MonoBehaviour {
    Animation ani;
    bool bPlayd;

    public enum WallType {_Normal,_Danger,_Strech,_Trick}
    public WallType type;

    // ray
    RaycastHit[] fwdHits;
    Ray fwdRay;

    public int trickNum;
    public GameObject showTrickNum;

    Animator wallAnimator;

    private void Awake() {
        ani = gameObject.GetComponent<Animation> ( );
        wallAnimator = transform.GetChild ( 0 ).GetComponent<Animator> ( );
    }

    void Update() {
        // Play if show on the screen
        if (!bPlayd && Camera.main.WorldToScreenPoint ( transform.position ).x < Screen.width) {
            ani.Play ( );
            bPlayd = true;
        }

        if (wallAnimator != null) {
            // Casts from half a unit up along the wall's backward direction for 6 units; bPlay is
            // true only while some hit is tagged Player, and false otherwise.
            Vector3 offset = transform.position + transform.up * 0.5f;
            fwdRay = new Ray ( offset , -transform.forward );
            fwdHits = Physics.RaycastAll ( fwdRay , 6.0f );
            if (fwdHits.Length > 0) {
                foreach (RaycastHit item in fwdHits) {
                    if (item.collider.gameObject.tag == "Player") {
                        wallAnimator.SetBool ( "bPlay" , true );
                        return;
                    }
                }
                wallAnimator.SetBool ( "bPlay" , false );
            }
            else
                wallAnimator.SetBool ( "bPlay" , false );
        }
        
    }

    public void PlayShrink() {
        ani.Play ( "shrink_model" );
    }

    public void OnEndofShrink() {
        // Clears the player's whole trickNumWalls list, not only this wall's entry, before
        // destroying the wall.
        GameControl.instance.player.GetComponent<PlayerScript> ( ).trickNumWalls.Clear ( );
        Destroy ( gameObject );
    }
}
