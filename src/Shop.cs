/*
 * Drives a six-slot shop panel. InitializeSlots gives the slots item IDs 1 to 6, ReFreshSlotShow
 * redraws every slot plus the detail pane for the chosen one, and OnPurchaseClick spends coins on
 * the chosen item. Selection lives in each Slot's bChosen flag, set by Slot.OnShopSlotClick.
 * ReFreshSlotShow reads those flags and copies the chosen item ID into chosenid, which purchasing
 * relies on, so a refresh must run after the selection changes before a purchase can see it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
    public GameObject panel;

    public List<Slot> slots;

    public Text cointxt;

    /// <summary>
    /// -1 means nothing is chosen; ReFreshSlotShow resets it to -1 when no slot has bChosen set.
    /// </summary>
    public int chosenid = -1;

    public GameObject ui_chosen;
    public Image chosen_img;
    public Text chosen_name;
    public Text chosen_des;
    public Text chosen_des_a;

    const int maxSlots = 6;

    public void InitializeSlots() {
        slots[0].itemID = 1;

        slots[1].itemID = 2;

        slots[2].itemID = 3;

        slots[3].itemID = 4;

        slots[4].itemID = 5;

        slots[5].itemID = 6;
    }

    /// <summary>
    /// Makes slot 0 the selection only when none of the six slots is chosen, and leaves an existing
    /// choice alone.
    /// </summary>
    public void ChooseTest() {
        int i = 0;
        for (; i < maxSlots; i++) {
            if (slots[i].bChosen)
                break;
        }
        if (i == maxSlots)
            slots[0].bChosen = true;
    }

    public void ReFreshSlotShow() {
        cointxt.text = GameControl.instance.coinNum.ToString ( );

        int haveChosen = 0;
        for (int i = 0; i < maxSlots; i++) {
            if (slots[i].itemID > 0) {
                slots[i].img.enabled = true;
                // The sprite table is indexed directly by item ID, so ID 3 uses itemimgs[3].
                slots[i].img.sprite = GameControl.instance.inventroy.itemimgs[slots[i].itemID];
                Item tem = ItemFactory.GetItem ( slots[i].itemID );
                slots[i].nameTxt.text = tem.shortname;
                slots[i].equipTxt.text = tem.price.ToString ( );
                
                

                // The price text turns a pale red when the player's coins fall short, for example
                // 150 coins against a price of 200.
                if (GameControl.instance.coinNum >= tem.price)
                    slots[i].equipTxt.color = Color.white;
                else
                    slots[i].equipTxt.color = new Color ( 1.0f , 0.4f , 0.4f );

                if (slots[i].bChosen) {
                    haveChosen++;
                    // The highlight is the first child of the slot's grandparent, and it is
                    // switched on only for a chosen slot.
                    slots[i].transform.parent.parent.GetChild ( 0 ).gameObject.SetActive ( true );
                    // If several slots are flagged, the last one in order fills the detail pane
                    // and sets chosenid.
                    chosenid = slots[i].itemID;
                    Item chosen = ItemFactory.GetItem ( chosenid );
                    chosen_img.sprite = slots[i].img.sprite;
                    chosen_name.text = chosen.name;
                    chosen_des.text = chosen.intro;
                    chosen_des_a.text = chosen.intro_add;
                    ui_chosen.SetActive ( true );
                }
                else
                    slots[i].transform.parent.parent.GetChild ( 0 ).gameObject.SetActive ( false );
            }
            else {
                slots[i].img.enabled = false;
                slots[i].img.sprite = null;
                slots[i].nameTxt.text = "";
                slots[i].equipTxt.text = "";
                slots[i].transform.parent.parent.GetChild ( 0 ).gameObject.SetActive ( false );
            }
        }
        if (haveChosen == 0) {
            chosenid = -1;
            ui_chosen.SetActive ( false );
        }
    }

    public void OnBackClick() {
        JsonWorker.SaveInventroy ( );
        panel.SetActive ( false );
    }

    public void OnPurchaseClick(Transform btn) {
        if (chosenid != -1) {
            GameControl.instance.StartCoroutine ( GameControl.instance.ButtonEffect ( btn ) );
            // Nothing is bought when coins are short, although the button effect still plays.
            if (GameControl.instance.coinNum >= ItemFactory.GetItem ( chosenid ).price) {
                GameControl.instance.coinNum -= ItemFactory.GetItem ( chosenid ).price;
                // The new balance is saved under "coin" and written to both coin labels, then both
                // the inventory and the shop redraw so item counts and price colours match it.
                PlayerPrefs.SetInt ( "coin" , GameControl.instance.coinNum );
                GameControl.instance.coinTxt.text = GameControl.instance.coinNum.ToString ( );
                GameControl.instance.coinTxt_cho.text = GameControl.instance.coinNum.ToString ( );
                GameControl.instance.inventroy.AddItem ( chosenid , 1 );
                GameControl.instance.inventroy.ReFreshSlotShow ( );
                GameControl.instance.shop.ReFreshSlotShow ( );
            }
        }
    }

}
