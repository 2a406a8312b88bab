/*
 * Rotates five display slots over a wrapping ring of player models and marks each one locked or
 * unlocked by its saved state in the set shown in banner slot 2. A use click on the front model
 * either puts it on the player and saves the choice, or unlocks it if its condition is met.
 * BannerScript calls AddMdByNum after turning its own carousel, so the locks follow the front set.
 * Every slot must keep its model at child 0 and its lock at child 1.
 */
using UnityEngine;

/// <summary>
/// The model carousel of the choosing stage. Slot i shows model modNum[i]; slot 2 is in front.
/// Each slot holds its model copy as child 0 and its lock mark as child 1.
/// </summary>
public class ChooseScript : MonoBehaviour {
    public AnimationCurve translating;
    public GameObject[] playerModels;
    public Transform[] slots;
    public BannerScript bs;

    /// <summary>
    /// With six models, the front slot 2 starts on model 0, and its neighbours wrap to models 4, 5,
    /// 1 and 2.
    /// </summary>
    public int[] modNum = { 4 , 5 , 0 , 1 , 2 };
    public int deltaIndex;

    public int mdUsing_id;
    public int mdUsing_set;

    void Start() {
        slots[2].GetComponent<SlotScript> ( ).bChosen = true;
        AddMdByNum ( );
    }

    public void SetSlotsByDeltaIndex() {
        for (int i = 0; i < modNum.Length; i++)
            modNum[i] = ((modNum[i] + deltaIndex) % playerModels.Length + playerModels.Length) % playerModels.Length;
        deltaIndex = 0;
    }

    public void AddMdByNum() {
        for (int i = 0; i < slots.Length; i++) {
            // A slot that already holds a model and a lock loses its old copy. DestroyImmediate
            // removes it at once, so GetChild(1) below finds the lock and not the old model.
            if (slots[i].childCount > 1)
                DestroyImmediate ( slots[i].GetChild ( 0 ).gameObject );
            GameObject md = Instantiate ( playerModels[modNum[i]] , slots[i] );
            md.transform.SetSiblingIndex ( 0 );
            // The lock state is looked up under the front banner's set, not under a set of the
            // slot's own.
            bool locked = JsonWorker.GetModelBySetId ( bs.bannerNum[2] , modNum[i] ).State == JsonWorker.ModState._Not_unlocked;
            slots[i].GetChild ( 1 ).gameObject.SetActive ( locked );
        }
    }

    public void UnlockModelSimple(JsonWorker.ModelData model) {
        // Models of another set are not on display, so nothing changes.
        if (model.Sets != bs.bannerNum[2])
            return;
        for (int i = 0; i < slots.Length; i++) {
            if (modNum[i] == model.Id)
                slots[i].GetChild ( 1 ).gameObject.SetActive ( false );
        }
    }

    public void OnLeftClick() {
        GameControl.instance.PlayButtonAu ( );
        deltaIndex = -1;
        SetSlotsByDeltaIndex ( );
        AddMdByNum ( );
    }

    public void OnRightClick() {
        GameControl.instance.PlayButtonAu ( );
        deltaIndex = 1;
        SetSlotsByDeltaIndex ( );
        AddMdByNum ( );
    }

    /// <summary>
    /// An unlocked front model becomes the player's skin; a locked one whose condition is met is
    /// unlocked.
    /// </summary>
    public void OnUseClick() {
        GameControl gc = GameControl.instance;
        gc.PlayButtonAu ( );
        JsonWorker.ModelData md = JsonWorker.GetModelBySetId ( bs.bannerNum[2] , modNum[2] );
        if (md.State == JsonWorker.ModState._Unlocked) {
            mdUsing_set = md.Sets;
            mdUsing_id = md.Id;
            PlayerPrefs.SetInt ( "mdset" , mdUsing_set );
            PlayerPrefs.SetInt ( "mdid" , mdUsing_id );
            // The current skin under the holder is replaced by a copy of the chosen model, then
            // the set's material is applied.
            Destroy ( gc.player.GetChild ( 0 ).GetChild ( 0 ).gameObject );
            Instantiate ( playerModels[mdUsing_id] , gc.player.GetChild ( 0 ) );
            bs.SetCustoms ( mdUsing_set );
            return;
        }
        // A condition outside these three cases leaves met false. Level is compared against curLv,
        // which is zero-based (the host prints it as curLv + 1).
        bool met = false;
        switch (md.Condition) {
            case JsonWorker.UlCondition._Coin:
                met = gc.coinNum >= md.ConCtrl;
                break;
            case JsonWorker.UlCondition._Level:
                met = gc.curLv >= md.ConCtrl;
                break;
            case JsonWorker.UlCondition._Video:
                met = gc.watchCountTotal >= md.ConCtrl;
                break;
        }
        if (met) {
            // The unlock is saved and the lock mark hidden, but the model is not worn until the
            // next use click.
            md.State = JsonWorker.ModState._Unlocked;
            JsonWorker.SaveModels ( );
            UnlockModelSimple ( md );
        }
    }
}
