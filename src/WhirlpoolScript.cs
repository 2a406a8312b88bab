/*
 * Turns the object -5 degrees about world Z every frame, so its speed follows the frame rate.
 */
using UnityEngine;

public class WhirlpoolScript : MonoBehaviour {
    void Start() {

    }

    void Update() {
        transform.Rotate ( 0.0f , 0.0f , -5.0f , Space.World );
    }
}
