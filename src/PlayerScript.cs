/*
 * Runs the player through a level. Update casts a ray ahead for trick walls and reveals the
 * numbers of their floor. OnTriggerEnter sorts what is touched into coins, the finish, walls and
 * traps. A trap either spends a matching equipped item or starts a timed Buff coroutine that
 * changes forward velocity. Die and Win stop the body, set state on the shared GameControl
 * singleton and call SetGObyState to switch screens. buffState is a flag set, so buffs can
 * overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerScript : MonoBehaviour {
    public enum PlayerState {_Normal,_Stop,_Trans,_Dead}
    public PlayerState state;

    [System.Flags]
    public enum BuffState {_None = 0,_Speed = 16,_Freeze = 32,_Mist = 64,_Forward = 128,_Backward = 256}
    public BuffState buffState;

    public float speed_normal;
    public float buffTime = 1.5f;
    public float trickReach = 8.0f;
    public Vector3 startPos = new Vector3 ( 0 , 0.5f , 0 );

    public bool bStartPlayTrick;
    public List<WallScript> trickNumWalls = new List<WallScript> ( );

    public Item equipped;
    public float diePosZ;
    public Animation anim;

    Rigidbody rb;

    void Update() {
        // Looks ahead for a floor of trick walls; its numbers show and the taps start counting.
        if (state != PlayerState._Normal || bStartPlayTrick)
            return;
        RaycastHit[] hits = Physics.RaycastAll ( new Ray ( transform.position , Vector3.forward ) , trickReach );
        foreach (RaycastHit hit in hits) {
            WallScript w = hit.collider.GetComponent<WallScript> ( );
            // Only a trick wall whose number is still hidden starts a count, so a floor already
            // revealed is not picked again.
            if (w != null && w.type == WallScript.WallType._Trick && w.showTrickNum != null && !w.showTrickNum.activeSelf) {
                trickNumWalls.Clear ( );
                // The wall's grandparent is taken as the floor: its first four children must each
                // hold a WallScript on their own first child, and these four are revealed and
                // listed in child order.
                Transform floor = w.transform.parent.parent;
                for (int i = 0; i < 4; i++) {
                    WallScript tw = floor.GetChild ( i ).GetChild ( 0 ).GetComponent<WallScript> ( );
                    tw.showTrickNum.SetActive ( true );
                    trickNumWalls.Add ( tw );
                }
                // Nothing in this class clears the flag except Reset, so the look-ahead stays off
                // for the rest of the run.
                bStartPlayTrick = true;
                return;
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        if (state == PlayerState._Dead || state == PlayerState._Stop)
            return;
        // Coins are handled before the _Trans check below, so they are still picked up in that
        // state, and the total is saved to PlayerPrefs at once.
        if (other.tag == "Coin") {
            GameControl gc = GameControl.instance;
            gc.coinNum++;
            PlayerPrefs.SetInt ( "coin" , gc.coinNum );
            gc.coinTxt.text = gc.coinNum.ToString ( );
            gc.coinTxt_cho.text = gc.coinNum.ToString ( );
            gc.PlayCoinAu ( );
            Destroy ( other.gameObject );
            return;
        }
        if (state == PlayerState._Trans)
            return;
        if (other.tag == "over") {
            Win ( );
            return;
        }
        WallScript wall = other.GetComponent<WallScript> ( );
        // Trick walls lose their number when they start to shrink, and then let the player through.
        if (wall != null && (wall.type != WallScript.WallType._Trick || wall.showTrickNum != null)) {
            Die ( );
            return;
        }
        TrapScript trap = other.GetComponent<TrapScript> ( );
        // bStepped makes each trap act once, even if its trigger is entered again.
        if (trap != null && !trap.bStepped)
            StepTrap ( trap );
    }

    void StepTrap(TrapScript trap) {
        trap.bStepped = true;
        // On a match the inventory spends the item and the trap's own effect below is skipped
        // entirely.
        if (equipped != null && equipped.id - 1 == ( int )trap.type) {
            GameControl.instance.inventroy.UseItem ( equipped.id );
            return;
        }
        // Each buff sets forward speed for buffTime seconds: freeze 0, mist stays speed_normal,
        // speed doubles, forward triples, backward reverses; with speed_normal 5 that is 0, 5, 10,
        // 15 and -5.
        switch (trap.type) {
            case TrapScript.TrapType._Dead:
                Die ( );
                break;
            case TrapScript.TrapType._Freeze:
                StartCoroutine ( Buff ( BuffState._Freeze , 0 ) );
                break;
            case TrapScript.TrapType._Mist:
                StartCoroutine ( Buff ( BuffState._Mist , speed_normal ) );
                break;
            case TrapScript.TrapType._Speed:
                StartCoroutine ( Buff ( BuffState._Speed , speed_normal * 2 ) );
                break;
            case TrapScript.TrapType._Forward:
                StartCoroutine ( Buff ( BuffState._Forward , speed_normal * 3 ) );
                break;
            case TrapScript.TrapType._Backward:
                StartCoroutine ( Buff ( BuffState._Backward , -speed_normal ) );
                break;
        }
    }

    /// <summary>
    /// Overlapping buffs share one velocity. The last one started sets it, and the first to end
    /// restores speed_normal while the others keep their own bits in buffState.
    /// </summary>
    IEnumerator Buff(BuffState buff , float speed) {
        buffState |= buff;
        rb.velocity = new Vector3 ( 0 , 0 , speed );
        if (buff == BuffState._Mist)
            GameControl.instance.StartCoroutine ( GameControl.instance.MistOn ( ) );
        yield return new WaitForSeconds ( buffTime );
        if (buff == BuffState._Mist)
            GameControl.instance.StartCoroutine ( GameControl.instance.MistOff ( ) );
        buffState &= ~buff;
        // A buff that ends after Die or Win leaves the body still, because velocity is restored
        // only in the other states.
        if (state != PlayerState._Dead && state != PlayerState._Stop)
            rb.velocity = new Vector3 ( 0 , 0 , speed_normal );
    }

    public void Die() {
        GameControl gc = GameControl.instance;
        rb.velocity = Vector3.zero;
        state = PlayerState._Dead;
        // Stores where the player fell and where the camera stood at that moment, for a revive on
        // the dying screen.
        diePosZ = transform.position.z;
        gc.cameraDiePos = Camera.main.transform.position;
        gc.bShowReju = false;
        // bShowReju ends true if any slot holds item 1; with no slots, or none holding it, it
        // stays false.
        foreach (Slot s in gc.inventroy.slots)
            gc.bShowReju |= s.itemID == 1;
        gc.StartCoroutine ( gc.BgmFadeOut ( ) );
        gc.PlayLoseAu ( );
        gc.state = GameControl.GameState._Dying;
        gc.SetGObyState ( );
    }

    void Win() {
        GameControl gc = GameControl.instance;
        rb.velocity = Vector3.zero;
        state = PlayerState._Stop;
        // curLv stops at the last index of levels: with 10 levels it rises to 9 and then stays at
        // 9.
        if (gc.curLv < JsonWorker.levels.Count - 1)
            gc.curLv++;
        PlayerPrefs.SetInt ( "level" , gc.curLv );
        if (gc.curLv == 3 && gc.signNum == 0)
            gc.bFirstSign = true;
        gc.StartCoroutine ( gc.BgmFadeOut ( ) );
        gc.PlayVictoryAu ( );
        anim.wrapMode = WrapMode.Loop;
        anim.Play ( );
        gc.state = GameControl.GameState._Wining;
        gc.SetGObyState ( );
    }

    public void CleanBuff() {
        // This stops only Buff coroutines on this object. The mist coroutines run on GameControl
        // and keep going, which is why MistOff is started here when the mist bit was set.
        StopAllCoroutines ( );
        if ((buffState & BuffState._Mist) > 0)
            GameControl.instance.StartCoroutine ( GameControl.instance.MistOff ( ) );
        buffState = BuffState._None;
        if (state == PlayerState._Normal)
            rb.velocity = new Vector3 ( 0 , 0 , speed_normal );
    }

    public void ResetEquipment() {
        equipped = null;
    }

    public void Reset() {
        // rb is fetched only here, so Reset must run before a trap, Die, Win or CleanBuff touches
        // the body.
        rb = GetComponent<Rigidbody> ( );
        transform.position = startPos;
        state = PlayerState._Normal;
        CleanBuff ( );
        bStartPlayTrick = false;
        trickNumWalls.Clear ( );
    }
}
