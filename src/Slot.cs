/*
 * One item slot used by both the inventory and the shop: the click handlers keep at most one
 * chosen slot and one equipped slot in the list they clear, then ask the owning panel to redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot : MonoBehaviour {
    public int itemID;
    public int num;
    public Image img;
    public Text numTxt;
    public Text nameTxt;
    public Text equipTxt;
    public bool bChosen;
    public bool bEquipped;

    public Slot GetCopy() {
        // This is a shallow copy, so the image and text references stay shared with the original.
        return (Slot)MemberwiseClone ( );
    }

    public void OnSlotClick() {
        if (itemID > 0) {
            if (!bChosen) {
                // Clicking an unchosen slot first clears the choice on every inventory slot, and
                // clicking the chosen one unchooses it; empty slots, with an itemID of 0 or less,
                // ignore clicks.
                for (int i = 0; i < GameControl.instance.inventroy.slots.Count; i++) {
                    GameControl.instance.inventroy.slots[i].bChosen = false;
                }
                bChosen = true;
            }
            else
                bChosen = false;
            GameControl.instance.inventroy.ReFreshSlotShow ( );
        }
    }

    public void OnShopSlotClick() {
        if (itemID > 0) {
            if (!bChosen) {
                for (int i = 0; i < GameControl.instance.shop.slots.Count; i++) {
                    GameControl.instance.shop.slots[i].bChosen = false;
                }
                bChosen = true;
            }
            else
                bChosen = false;
            GameControl.instance.shop.ReFreshSlotShow ( );
        }
    }

    public void OnEquipClick() {
        if (itemID > 0) {
            if (!bEquipped) {
                for (int i = 0; i < GameControl.instance.inventroy.slots.Count; i++) {
                    GameControl.instance.inventroy.slots[i].bEquipped = false;
                }
                bEquipped = true;
                // Equipping sets the player's item and saves its ID under "eqpitem"; unequipping
                // clears it and saves -1.
                GameControl.instance.player.GetComponent<PlayerScript> ( ).equipped = ItemFactory.GetItem ( itemID );
                PlayerPrefs.SetInt ( "eqpitem" , itemID );
            }
            else {
                bEquipped = false;
                GameControl.instance.player.GetComponent<PlayerScript> ( ).equipped = null;
                PlayerPrefs.SetInt ( "eqpitem" , -1 );
            }
            
            GameControl.instance.inventroy.ReFreshSlotShow ( );
        }
        else {
            // An empty slot that is still flagged as equipped drops the flag and the saved equip
            // without a redraw.
            if (bEquipped) {
                bEquipped = false;
                PlayerPrefs.SetInt ( "eqpitem" , -1 );
            }
        }
    }
}
