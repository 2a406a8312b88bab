/*
 * Keeps six inventory slots in step with the saved inventory and the equipped item. InitFromJson
 * loads the counts and the equipped ID, AddItem and UseItem change counts and save after each
 * change, and ReFreshSlotShow redraws every slot and the detail panel from the slot fields.
 * ChooseTest should run before a refresh when a chosen slot is wanted. Emptying the equipped
 * item's slot also unequips it on the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inventory panel: slots hold an item ID and a count (itemID 0 is empty). At most one slot is
/// chosen, and its item fills the detail panel; at most one is equipped, saved under eqpitem.
/// </summary>
public class Inventroy : MonoBehaviour {
    public List<Slot> slots;
    // Sprite by item ID; index 0 is unused.
    public Sprite[] itemimgs;

    public GameObject ui_chosen;
    public Image chosen_img;
    public Text chosen_name;
    public Text chosen_des;
    public Text chosen_des_a;

    public void InitFromJson() {
        int[][] saved = JsonWorker.LoadInventroy ( );
        // The default of −1, together with the eqp > 0 test, means an empty slot's ID of 0 never
        // counts as equipped.
        int eqp = PlayerPrefs.GetInt ( "eqpitem" , -1 );
        for (int i = 0; i < slots.Count; i++) {
            // When fewer entries are saved than there are slots, the remaining slots start empty.
            slots[i].itemID = i < saved.Length ? saved[i][0] : 0;
            slots[i].num = i < saved.Length ? saved[i][1] : 0;
            slots[i].bEquipped = eqp > 0 && slots[i].itemID == eqp;
            if (slots[i].bEquipped)
                GameControl.instance.player.GetComponent<PlayerScript> ( ).equipped = ItemFactory.GetItem ( eqp );
        }
    }

    public void AddItem(int id, int n) {
        // Adds to a slot already holding this ID; otherwise claims the first empty slot and starts
        // its count at 0.
        Slot slot = slots.Find ( s => s.itemID == id );
        if (slot == null) {
            slot = slots.Find ( s => s.itemID == 0 );
            slot.itemID = id;
            slot.num = 0;
        }
        slot.num += n;
        JsonWorker.SaveInventroy ( );
    }

    public void UseItem(int id) {
        Slot slot = slots.Find ( s => s.itemID == id );
        // Decrements first. At zero or below, the slot is emptied and unchosen, and if it was
        // equipped, the saved choice and the player's item are cleared too.
        if (--slot.num <= 0) {
            slot.itemID = 0;
            slot.num = 0;
            slot.bChosen = false;
            if (slot.bEquipped) {
                slot.bEquipped = false;
                PlayerPrefs.SetInt ( "eqpitem" , -1 );
                GameControl.instance.player.GetComponent<PlayerScript> ( ).equipped = null;
            }
        }
        JsonWorker.SaveInventroy ( );
    }

    /// <summary>
    /// Makes sure some slot is chosen: when none is, the first slot holding an item.
    /// </summary>
    public void ChooseTest() {
        int i = 0;
        for (; i < slots.Count; i++) {
            if (slots[i].bChosen)
                break;
        }
        // The loop leaves i equal to Count only when no slot is chosen.
        if (i == slots.Count) {
            Slot first = slots.Find ( s => s.itemID > 0 );
            if (first != null)
                first.bChosen = true;
        }
    }

    public void ReFreshSlotShow() {
        int haveChosen = 0;
        for (int i = 0; i < slots.Count; i++) {
            if (slots[i].itemID > 0) {
                slots[i].img.enabled = true;
                slots[i].img.sprite = itemimgs[slots[i].itemID];
                Item tem = ItemFactory.GetItem ( slots[i].itemID );
                slots[i].nameTxt.text = tem.shortname;
                slots[i].numTxt.text = slots[i].num.ToString ( );
                // Labels show Equipped or Equip; an empty slot shows no text at all.
                slots[i].equipTxt.text = slots[i].bEquipped ? "Equipped" : "Equip";

                // When several slots are chosen, the detail panel ends up showing the last one.
                if (slots[i].bChosen) {
                    haveChosen++;
                    slots[i].transform.parent.parent.GetChild ( 0 ).gameObject.SetActive ( true );
                    chosen_img.sprite = slots[i].img.sprite;
                    chosen_name.text = tem.name;
                    chosen_des.text = tem.intro;
                    chosen_des_a.text = tem.intro_add;
                    ui_chosen.SetActive ( true );
                }
                else
                    slots[i].transform.parent.parent.GetChild ( 0 ).gameObject.SetActive ( false );
            }
            else {
                slots[i].img.enabled = false;
                slots[i].img.sprite = null;
                slots[i].nameTxt.text = "";
                slots[i].numTxt.text = "";
                slots[i].equipTxt.text = "";
                slots[i].transform.parent.parent.GetChild ( 0 ).gameObject.SetActive ( false );
            }
        }
        // With nothing chosen among the filled slots, the detail panel is hidden.
        if (haveChosen == 0)
            ui_chosen.SetActive ( false );
    }

    public void OnBackClick() {
        // Saves again before the panel is hidden.
        JsonWorker.SaveInventroy ( );
        gameObject.SetActive ( false );
    }
}
