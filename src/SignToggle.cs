/*
 * Shows one sign-in day: OnToggle swaps the background and reward sprites between their signed and
 * unsigned versions to match the toggle's state, and shows or hides the sign mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignToggle : MonoBehaviour {
    public Toggle tg;

    public Image img_bg;
    public Image img_reward;

    public Sprite bg_unsigned;
    public Sprite bg_signed;

    public Sprite reward_unsigned;
    public Sprite reward_signed;

    public GameObject sign;

    /// <summary>
    /// Signup.InitToggles sets this only after assigning the toggle's isOn; the mark effect plays
    /// only once it is true.
    /// </summary>
    public bool bInit;

    void Start() {

    }

    void Update() {

    }

    public void OnToggle() {
        if (tg.isOn == false) {
            img_bg.sprite = bg_unsigned;
            img_reward.sprite = reward_unsigned;
            sign.SetActive ( false );
        }
        else {
            img_bg.sprite = bg_signed;
            img_reward.sprite = reward_signed;
            sign.SetActive ( true );
            if (bInit)
                sign.GetComponent<SignMark> ( ).PlayEffect ( );
        }
    }
}
