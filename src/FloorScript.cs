using UnityEngine;

public class FloorScript : MonoBehaviour {
    public int zPos;
    public float fallSpeed = 10.0f;
    bool bDropping;

    void Update() {
        if (bDropping)
            transform.Translate ( 0 , -fallSpeed * Time.deltaTime , 0 , Space.World );
    }

    /// <summary>
    /// Leaves bases at once, so that the next drop takes the next floor, then falls away and is
    /// removed. A player still standing on it falls with it.
    /// </summary>
    public void DropDown() {
        transform.parent = GameControl.instance.raceTrack;
        bDropping = true;
        Destroy ( gameObject , 2.0f );

        PlayerScript ps = GameControl.instance.player.GetComponent<PlayerScript> ( );
        if (Mathf.Abs ( ps.transform.position.z - transform.position.z ) < 0.5f) {
            ps.Die ( );
            ps.GetComponent<Rigidbody> ( ).velocity = new Vector3 ( 0 , -fallSpeed , 0 );
        }
    }
}
