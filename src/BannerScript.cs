using UnityEngine;

/// <summary>
/// The set carousel of the choosing stage. Slot i shows the picture of set bannerNum[i]; slot 2 is
/// in front, and the model carousel shows that set.
/// </summary>
public class BannerScript : MonoBehaviour {
    public Sprite[] bannerTexes;
    public SpriteRenderer[] slots;
    public Material[] customs;
    public ChooseScript cs;

    public int[] bannerNum = { 0 , 1 , 2 , 3 , 4 };
    public int deltaIndex;

    void OnEnable() {
        ShowBanners ( );
    }

    void ShowBanners() {
        for (int i = 0; i < slots.Length; i++)
            slots[i].sprite = bannerTexes[bannerNum[i]];
    }

    public void SetSlotsByDeltaIndex() {
        for (int i = 0; i < bannerNum.Length; i++)
            bannerNum[i] = ((bannerNum[i] + deltaIndex) % bannerTexes.Length + bannerTexes.Length) % bannerTexes.Length;
        deltaIndex = 0;
        ShowBanners ( );
    }

    /// <summary>
    /// The player's model takes the look of the set.
    /// </summary>
    public void SetCustoms(int set) {
        Transform holder = GameControl.instance.player.GetChild ( 0 );
        for (int i = 0; i < holder.childCount; i++)
            holder.GetChild ( i ).GetComponent<MeshRenderer> ( ).material = customs[set];
    }

    public void OnLeftClick() {
        GameControl.instance.PlayButtonAu ( );
        deltaIndex = -1;
        SetSlotsByDeltaIndex ( );
        cs.AddMdByNum ( );
    }

    public void OnRightClick() {
        GameControl.instance.PlayButtonAu ( );
        deltaIndex = 1;
        SetSlotsByDeltaIndex ( );
        cs.AddMdByNum ( );
    }
}
