/*
 * RandData gives each sector a random prize. BuildGOByData reads the arrays RandData creates, so
 * it must run after it. OnDrawClick picks a sector uniformly, turns the wheel to it and pays the
 * prize into GameControl's coins or inventory. It then counts the draw in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lucky wheel. Each sector holds a prize: coins (id 0) or an item (ids 1 to 6), with a number.
/// </summary>
public class Turntable : MonoBehaviour {
    public int drawTimesToday;
    public GameObject panel;
    public Button but;

    public Image[] sectorImgs;
    public Text[] sectorTxts;
    public Sprite coinSprite;

    int[] prizeIds;
    int[] prizeNums;

    public void RandData() {
        prizeIds = new int[sectorImgs.Length];
        prizeNums = new int[sectorImgs.Length];
        for (int i = 0; i < prizeIds.Length; i++) {
            // The int Range excludes its top, so this is 0 or 1 and about half the sectors hold
            // coins.
            if (Random.Range ( 0 , 2 ) == 0) {
                prizeIds[i] = 0;
                // Coins come in steps of 10 from 10 to 100; an item sector holds an id from 1 to 6
                // with 1 to 3 of it.
                prizeNums[i] = Random.Range ( 1 , 11 ) * 10;
            }
            else {
                prizeIds[i] = Random.Range ( 1 , 7 );
                prizeNums[i] = Random.Range ( 1 , 4 );
            }
        }
    }

    public void BuildGOByData() {
        for (int i = 0; i < prizeIds.Length; i++) {
            if (prizeIds[i] == 0)
                sectorImgs[i].sprite = coinSprite;
            else
                sectorImgs[i].sprite = GameControl.instance.inventroy.itemimgs[prizeIds[i]];
            sectorTxts[i].text = prizeNums[i].ToString ( );
        }
    }

    public void OnDrawClick() {
        GameControl gc = GameControl.instance;
        if (!but.interactable)
            return;
        gc.PlayButtonAu ( );
        int k = Random.Range ( 0 , prizeIds.Length );
        // The wheel stops with the drawn sector on top.
        transform.localEulerAngles = new Vector3 ( 0 , 0 , 360f / prizeIds.Length * k );
        if (prizeIds[k] == 0) {
            gc.coinNum += prizeNums[k];
            PlayerPrefs.SetInt ( "coin" , gc.coinNum );
            gc.coinTxt.text = gc.coinNum.ToString ( );
            gc.coinTxt_cho.text = gc.coinNum.ToString ( );
        }
        else
            gc.inventroy.AddItem ( prizeIds[k] , prizeNums[k] );
        drawTimesToday++;
        PlayerPrefs.SetInt ( "dttoday" , drawTimesToday );
        // The menu draw image is greyed only when the count reaches exactly 5.
        if (drawTimesToday == 5)
            gc.menuDrawImg.color = new Color ( 77f / 255 , 77f / 255 , 77f / 255 );
        gc.StartCoroutine ( gc.StartDrawCountdown ( ) );
    }

    public void OnBackClick() {
        GameControl.instance.PlayButtonAu ( );
        panel.SetActive ( false );
    }
}
