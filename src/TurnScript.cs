/*
 * Spins the object and brightens its material over twenty steps, then destroys its parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurnScript : MonoBehaviour {
    Material mat;

    void Start() {
        mat = gameObject.GetComponent<MeshRenderer> ( ).material;
        StartCoroutine ( Turn ( ) );
    }

    void Update() {
    }

    // 模型旋转并加亮
    IEnumerator Turn() {
        // Twenty steps about 0.05 s apart turn the object -400 degrees about world Z in roughly a
        // second and raise each colour channel by 0.4 in total.
        for (int i = 0; i < 20; i++) {
            transform.Rotate ( 0.0f , 0.0f , -20.0f , Space.World );
            mat.color = new Color ( mat.color.r + 0.02f , mat.color.g + 0.02f , mat.color.b + 0.02f , mat.color.a );
            yield return new WaitForSeconds ( 0.05f );
        }
        Destroy ( transform.parent.gameObject );
    }
}
