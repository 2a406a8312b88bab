/*
 * Applies the material whose index matches the trap type's position in the enum, so _Mist, at
 * position 2, uses mats[2].
 */
using UnityEngine;

public class TrapScript : MonoBehaviour {
    public enum TrapType {_Dead,_Freeze,_Mist,_Speed,_Forward,_Backward}
    public TrapType type;
    public bool bStepped;
    public Material[] mats;

    public void SetMatByType() {
        transform.GetComponent<MeshRenderer> ( ).material = mats[( int )type];
    } 
}
