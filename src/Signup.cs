/*
 * Runs two sign-in flows. GetDate fetches the current time from a web service, clears the stored
 * count when a new Monday-based week has begun, and ticks the toggles, after which OnSignClick
 * records at most one sign-in per calendar day in PlayerPrefs. Separately, SignNew and OnEffectEnd
 * hand out the reward for GameControl.instance.signNum: SignNew marks that day's toggle and starts
 * the fly-in effect, and OnEffectEnd, passed as its callback, grants the reward, advances the
 * count and shows the back button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Signup : MonoBehaviour {
    /// <summary>
    /// These are the PlayerPrefs keys for the weekly flow; OnEffectEnd stores its own count under
    /// "signNum" instead.
    /// </summary>
    public const string SignNumPrefs = "SignNum";
    public const string SignDataPrefs = "SignData";

    public Toggle[] toggles;

    public GameObject panel;
    public Button back;

    public GetItem gi;
    public Transform goldPos;
    public Transform charPos;
    public Transform InvPos;

    const string ntpUrl = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2";

    int signNum;

    DateTime today;

    DateTime signData;

    public IEnumerator GetDate() {
        WWW www = new WWW ( ntpUrl );
        yield return www;
        // Uses the first 10 characters after the first '=' as a seconds timestamp. A failed request
        // or another answer ends here: today stays unknown and OnSignClick refuses.
        try {
            string dateString = www.text.Split ( '=' )[1].Substring ( 0 , 10 );
            today = GetTime ( dateString );
        } catch (Exception) {
            yield break;
        }
        Debug.Log ( today );
        // With no saved date, the MinValue default is parsed, and its week never matches today's,
        // so the counts are cleared.
        signData = DateTime.Parse ( PlayerPrefs.GetString ( SignDataPrefs , DateTime.MinValue.ToString ( ) ) );
        // Runs before the count is read below, so a deleted count falls back to 0.
        if (NeedClean ( )) {
            PlayerPrefs.DeleteKey ( SignNumPrefs );
            PlayerPrefs.DeleteKey ( SignDataPrefs );
        }

        signNum = PlayerPrefs.GetInt ( SignNumPrefs , 0 );
        RefreshView ( );
    }

    void Start() {
        StartCoroutine ( GetDate ( ) );
    }

    /// <summary>
    /// Turns a seconds timestamp into local time by appending seven zeros to get 100-nanosecond
    /// ticks, added to the Unix epoch shifted to local time; for example "60" becomes 600000000
    /// ticks, one minute after the epoch.
    /// </summary>
    public DateTime GetTime(string timeStamp) {
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime ( new DateTime ( 1970 , 1 , 1 ) );
        long lTime = long.Parse ( timeStamp + "0000000" );
        TimeSpan toNow = new TimeSpan ( lTime );
        return dateTimeStart.Add ( toNow );
    }

    public void OnSignClick() {
        // Signing is refused when the last sign date falls on the same calendar day as today;
        // otherwise the count and date are updated, saved and shown.
        if (!IsOneDay ( signData , today )) {
            signNum++;
            signData = today;
            PlayerPrefs.SetString ( SignDataPrefs , today.ToString ( ) );
            PlayerPrefs.SetInt ( SignNumPrefs , signNum );
            RefreshView ( );
            UserGift ( );
        }
    }

    // 刷新界面来对应玩家的签到数量
    void RefreshView() {
        // This only turns toggles on, up to signNum; toggles beyond it are not turned off here.
        for (int i = 0; i < signNum; i++) {
            toggles[i].isOn = true;
        }
    }

    // 检测是不是同一天
    bool IsOneDay(DateTime t1 , DateTime t2) {
        return t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day;
    }

    // 获得这周星期一的时间
    DateTime GetMonday(DateTime t) {
        int dayOfWeek = (int)t.DayOfWeek;
        // Sunday counts as day 7 so that weeks start on Monday: a Sunday steps back six days and a
        // Wednesday steps back two.
        dayOfWeek = dayOfWeek == 0 ? 7 : dayOfWeek;
        return t.AddDays ( 1 - dayOfWeek );
    }

    // 检测是不是需要清空数据
    bool NeedClean() {
        DateTime todayMonday = GetMonday ( today );
        DateTime signDataMonday = GetMonday ( signData );
        // True when today and the last sign date fall in different Monday-based weeks, for example
        // a sign-in on a Sunday and a today that is the next Monday.
        return !IsOneDay ( todayMonday , signDataMonday );
    }

    void UserGift() {

    }

    public void OnBackClick() {
        panel.SetActive ( false );
    }

    /// <summary>
    /// Ticks the first signnum toggles, clears the rest, and arms each SignToggle's mark effect
    /// only after its state is set.
    /// </summary>
    public void InitToggles(int signnum) {
        for (int i = 0; i < toggles.Length; i++) {
            if (i < signnum)
                toggles[i].isOn = true;
            else
                toggles[i].isOn = false;
            toggles[i].gameObject.GetComponent<SignToggle> ( ).bInit = true;
        }
    }

    public void SignNew() {
        int nextSignNum = GameControl.instance.signNum;

        toggles[nextSignNum].isOn = true;
        SignToggle st = toggles[nextSignNum].transform.GetComponent<SignToggle> ( );
        st.img_reward.sprite = st.reward_signed;

        // Days 1 and 6 unlock skins, so their icon flies to charPos, while the other days give
        // items or coins and fly to InvPos; a value beyond 6 starts no effect but gi is still
        // activated.
        switch (nextSignNum) {
            case 0:
                gi.Init ( st.reward_signed , InvPos , OnEffectEnd );
                break;
            case 1:
                gi.Init ( st.reward_signed , charPos , OnEffectEnd );
                break;
            case 2:
                gi.Init ( st.reward_signed , InvPos , OnEffectEnd );
                break;
            case 3:
                gi.Init ( st.reward_signed , InvPos , OnEffectEnd );
                break;
            case 4:
                gi.Init ( st.reward_signed , InvPos , OnEffectEnd );
                break;
            case 5:
                gi.Init ( st.reward_signed , InvPos , OnEffectEnd );
                break;
            case 6:
                gi.Init ( st.reward_signed , charPos , OnEffectEnd );
                break;
            default:
                break;
        }
        gi.gameObject.SetActive ( true );
    }

    public void OnEffectEnd() {
        // The reward is chosen from signNum before it is incremented, so it matches the toggle
        // that SignNew marked; for example a count of 3 gives 200 coins, saved and shown the same
        // way as after a purchase.
        switch (GameControl.instance.signNum) {
            case 0:
                GameControl.instance.inventroy.AddItem ( 1 , 1 );
                break;
            case 1:
                // The unlocked skin is saved and the owned-skin list is rebuilt so the new skin
                // shows at once.
                JsonWorker.GetModelBySetId ( 1 , 0 ).State = JsonWorker.ModState._Unlocked;
                JsonWorker.SaveModels ( );
                GameControl.instance.InitOwnedSkins ( );
                break;
            case 2:
                GameControl.instance.inventroy.AddItem ( 2 , 5 );
                break;
            case 3:
                GameControl.instance.coinNum += 200;
                PlayerPrefs.SetInt ( "coin" , GameControl.instance.coinNum );
                GameControl.instance.coinTxt.text = GameControl.instance.coinNum.ToString ( );
                GameControl.instance.coinTxt_cho.text = GameControl.instance.coinNum.ToString ( );
                break;
            case 4:
                GameControl.instance.inventroy.AddItem ( 4 , 3 );
                break;
            case 5:
                GameControl.instance.inventroy.AddItem ( 6 , 2 );
                break;
            case 6:
                JsonWorker.GetModelBySetId ( 2 , 5 ).State = JsonWorker.ModState._Unlocked;
                JsonWorker.SaveModels ( );
                GameControl.instance.InitOwnedSkins ( );
                break;
            default:
                break;
        }
        // The count advances even for values that have no reward, and it is saved under "signNum".
        GameControl.instance.signNum++;
        PlayerPrefs.SetInt ( "signNum" , GameControl.instance.signNum );
        back.gameObject.SetActive ( true );
    }
}
