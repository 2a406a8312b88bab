/*
 * Runs a lane-rotating runner game from one MonoBehaviour. It switches scene objects, lights and
 * UI panels for each GameState, and builds the race track from level data in 20-unit segments as
 * the player's z position grows. It also handles tap rotations, retries from the death point, and
 * daily sign-in, video and draw counters kept in PlayerPrefs, as well as music, sound effects and
 * localized pictures. Awake reads saved values and builds the camera rotations, then Start
 * refreshes the daily counters and enters _Preparing. A run starts only through OnBeginClick or
 * GotoNextLevel, which call ResetData so the track exists before SetGObyState shows it. The track
 * code shares timeCount, curTrack, trackLocation and curLvTrackIndex, so every rebuild has to
 * reset them together.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The track code requires raceTrack's first child to be the "bases" group that holds floor rows
/// and its second child to be the "trigs" group that holds segment triggers. ResetData and
/// RetryLevel recreate both groups in that order, and later code reaches them only by index.
/// </summary>
public class GameControl : MonoBehaviour {

    public static GameControl instance;     //游戏管理器实例
    public GameState state;                 //游戏状态

    public Light chooseLight, gamelight;    //场景中的光

    public Transform raceTrack, player;     //赛道及玩家
    public Transform choosingBar, choosingBan;  //车辆选择台，及禁止标志

    public GameObject uiTitle, uiPlay, uiChoosing,
                      uiSetting, uiDying,
                      uiIntro, uiSettingNew,
                      dieWatch, dieRecover, dieChance,
                      winNext, uiLight,
                      dieRetryBg, dieReju,
                      winWin,  dieLost,
                      turnBG, turnWP,
                      testbin, titleNew, settLan;  //各种UI

    public Transform mist_left, mist_right;     //雾

    //文本组
    public Text clock_new, score_new, levelTxt;
    public Text coinTxt, coinTxt_cho;
    public Text settmusic, settsound, settlan;
    public Slider music, effects;
    public Image progress;
    /// <summary>
    /// Indexed directly by a wall's trick number in CreateTrack and by the decremented count in
    /// OnGamingTouch, so it needs an entry for 0 and for every trick value the level data holds.
    /// </summary>
    public Sprite[] numberSp;

    //场景管理脚本及变量
    public ChooseScript cs;
    public BannerScript bs;
    /// <summary>
    /// Four camera orientations filled in Awake: the starting look at the player, then three more,
    /// each turned a further 90 degrees in yaw.
    /// </summary>
    public List<Quaternion> cameraRotations;
    public Quaternion curCR;
    /// <summary>
    /// Index into cameraRotations; ResetData sets it back to 0 at the start of every run.
    /// </summary>
    public int curCRindex;
    /// <summary>
    /// RetryLevel moves the main camera here when the player continues from the death point.
    /// </summary>
    public Vector3 cameraDiePos;
    /// <summary>
    /// Camera-to-player distance measured once in Awake; ResetData uses it to put the camera the
    /// same distance behind the player along its forward axis.
    /// </summary>
    public float cameraDistance;

    //地面掉落功能相关变量
    public int timeCount;
    /// <summary>
    /// timeCount holds the whole-number part of the player's z, so it rises by one for each unit
    /// travelled and drives both segment generation and rotation direction; timeCountBase holds the
    /// raw z from the last frame, which the tutorial checks compare against.
    /// </summary>
    private float timeCountBase;
    public float dropInterval;
    public Animation floorAnim;
    /// <summary>
    /// Current floor orientation from 0 to 3. It picks the rotate clip name in OnGamingTouch and is
    /// set to 3 by ResetData so that the first counter-clockwise tap wraps it to 0.
    /// </summary>
    private int rotateIndex;
    /// <summary>
    /// Seconds gathered toward the next floor drop; Update subtracts dropInterval each time a row
    /// drops.
    /// </summary>
    public float dropTimeCount;

    //赛道管理相关变量
    private float camaraSpeed;                              //设定相机速度
    /// <summary>
    /// Index 0 is the floor row and must carry FloorScript. Lane values use index 1 for cell value
    /// 1, 3 for doors (DoorScript), 4 for traps (TrapScript) and 5 for the random treasure box
    /// (Tresure).
    /// </summary>
    public Transform[] trackElement;                           //赛道基本元素，地面组及宝藏墙
    public Transform[] walls;                               //普通墙
    public Transform trackTrigger;                          //赛道触发器，用于生成下一个赛道
    /// <summary>
    /// Slot for the next segment to be built; segment n sits at z = 20 * n.
    /// </summary>
    private int trackLocation;                              //赛道生成的序号

    //关卡的赛道相关变量
    public int coinNum;                                     //金币数量
    public int curLv;                                       //当前等级
    /// <summary>
    /// Index into curLvData.LvData of the last segment built or requested.
    /// </summary>
    private int curTrack;                                        //当前赛道
    private JsonWorker.LevelData curLvData;                 //当前等级数据
    /// <summary>
    /// The random track choice stored for each segment, so SetFixedTrack can rebuild the same
    /// layouts after a death.
    /// </summary>
    private int[] curLvTrackIndex;                          //当前各赛道的编号

    //死亡相关变量
    public int retryCount;                                  //再来一次计数
    /// <summary>
    /// Length in units of each block in which taps rotate one way; blocks alternate between
    /// counter-clockwise (even) and clockwise (odd).
    /// </summary>
    public int rotChangeRate = 20;                          //旋转间隔
    public bool bShowReju;                                  //设置是否启用拒绝视频按钮

    //音乐及音效相关变量
    public int curTheme;                                    //赛道主题
    public AudioClip[] themeBgms;                           //不同主题的背景音乐
    public AudioClip menuBgm, getCoin, clickBtn, clickRot, victory, lose;

    public AudioSource bgmSource, effectSource, coineffSource;   //音源

    public bool bFadein, bFadeout;                      //bgm淡入淡出标记
    public float fadeCount;                             //bgm淡入淡出用计数

    //签到系统用变量
    private System.DateTime signData;                   //当日时间
    /// <summary>
    /// Number of days signed so far; UpdateSignData stops offering sign-in once it reaches 7.
    /// </summary>
    public int signNum;                                 //已签到次数

    //直接广告观看相关变量
    public int watchCountTotal;
    /// <summary>
    /// Videos watched today, capped at 5 by OnMenuVideoClick and reset to 0 on a new calendar day.
    /// </summary>
    public int watchCountToday;
    public Image menuVideoImg, menuDrawImg;

    public Text testVatxt, testIatxt;   //测试用文本

    //过赛道旋转效果用
    private int turnCount;
    /// <summary>
    /// PlayFireworks uses only element 3 of this array.
    /// </summary>
    public GameObject[] fireworks;      //胜利烟花用
    public Signup signmodule;           //签到模块脚本
    public bool bFirstSign;

    //转盘模块相关变量
    public Turntable drawModule;
    /// <summary>
    /// Remaining seconds of the draw cooldown, shown as minutes and seconds by SetCountdownTxt.
    /// </summary>
    private int drawCountdown;
    public Text drawCountdownTxt_menu, drawCountdownTxt_draw;
    /// <summary>
    /// Value of drawTimesToday at the moment the draw wheel data was last built. It starts one
    /// below the day's count, so the first menu click always builds fresh data.
    /// </summary>
    private int lastDraw;

    public Inventroy inventroy;         //背包模块脚本
    public Shop shop;                   //商店模块脚本

    public Camera bgCamera;
    /// <summary>
    /// Index into JsonWorker.models of the first skin that can now be unlocked, or -1 when none; it
    /// is set whenever the menu state is applied.
    /// </summary>
    private int newskinNum;

    //本地化

    public Font[] fonts;

    public Image titleimg, invimg, shopimg, settimg, pauseimg;

    public Sprite[] titlesp, invsp, shopsp, settsp, pausesp, theme0sp, theme1sp, theme2sp, theme3sp, theme4sp;

    /// <summary>
    /// Reset to 0 by ResetData and increased by the back and next-level handlers from the death
    /// screen.
    /// </summary>
    private int dieCount;

    public ParticleSystem ps_fireworks;

    /// <summary>
    /// BackToMenu and GotoNextLevel clear bIaPlayedonNothing; GetRetry clears bRetryVideoPlaying.
    /// </summary>
    public bool bIaPlayedonNothing, bRetryVideoPlaying;

    private void Awake() {
        // Set first, so other objects can reach the controller through the static field as soon as
        // Awake has run.
        instance = this;

        // PlayerPrefs.GetInt returns 0 for a missing key, so a first launch starts with no coins
        // at level index 0, shown as "Level 1".
        coinNum = PlayerPrefs.GetInt("coin");
        coinTxt.text = coinNum.ToString();
        coinTxt_cho.text = coinNum.ToString();
        curLv = PlayerPrefs.GetInt("level");
        levelTxt.text = "Level " + (curLv+1).ToString();

        watchCountTotal = PlayerPrefs.GetInt("wctotal");
        // Passing the slider's current value as the default keeps the inspector setting when
        // nothing has been saved yet.
        music.value = PlayerPrefs.GetFloat("bgmVolume", music.value);
        effects.value = PlayerPrefs.GetFloat("effVolume", effects.value);

        // Items are created and text is localized before the inventory and the shop build their
        // slots.
        ItemFactory.CreateItems();
        LocalizationManager.GetInstance.DoLocalization();

        inventroy.InitFromJson();
        inventroy.ReFreshSlotShow();

        shop.InitializeSlots();
        shop.ReFreshSlotShow();

        signNum = PlayerPrefs.GetInt("signNum");
        // With no saved date, the default is DateTime.MinValue, so UpdateSignData treats the first
        // launch as a new day. The date is written and parsed with ToString and Parse under the
        // same culture.
        signData = System.DateTime.Parse(PlayerPrefs.GetString("signData", System.DateTime.MinValue.ToString()));
        signmodule.InitToggles(signNum);

        // The base rotation looks from the camera toward the player; each step then subtracts 90
        // degrees of yaw. For example, starting yaw 0 gives 0, 270, 180 and 90 once Unity
        // normalizes the angles.
        cameraRotations = new List<Quaternion>();
        Quaternion temp = Quaternion.LookRotation(player.position - Camera.main.transform.position);      //初始卡牌相机角度
        cameraRotations.Add(temp);
        for (int i = 0; i < 3; i++) {                       //相机需旋转的角度
            temp = Quaternion.Euler(new Vector3(temp.eulerAngles.x, temp.eulerAngles.y - 90, temp.eulerAngles.z));
            cameraRotations.Add(temp);
        }
        curCRindex = 0;
        curCR = cameraRotations[0];
        // Measured before any run, while the camera still holds its scene position.
        cameraDistance = Vector3.Distance(player.position, Camera.main.transform.position);
    }

    private void Start() {
        // Daily data is refreshed before Initialize, so the sign-in panel can be opened before the
        // menu state is applied.
        UpdateSignData();
        Initialize();
    }

    private void Update() {
        // Escape ends the process at once, without going through the normal application quit path.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Process.GetCurrentProcess().Kill();
        }
        // Each menu frame, the video button is drawn grey (77/255, about 0.3) once today's five
        // views are used and white otherwise.
        if (state == GameState._Preparing) {
            if (watchCountToday < 5)
                menuVideoImg.color = Color.white;
            else
                menuVideoImg.color = new Color(77f/255, 77f/255, 77f/255);
        }

        // In Setting and Pause the sliders act on the sources live. A volume at or below 0.0001 is
        // not saved, so muting leaves the last audible level stored for the next launch.
        if(state == GameState._Setting || state == GameState._Pause) {
            bgmSource.volume = music.value;
            effectSource.volume = effects.value;

            if (effects.value>0.0001f) {
                PlayerPrefs.SetFloat("effVolume", effects.value);
            }
            if (music.value > 0.0001f) {
                PlayerPrefs.SetFloat("bgmVolume", music.value);
            }
        }

        if (state == GameState._Playing) {
            UpdateTimeDisplay();

            // Level length is the segment count times 20 units. For example, with Lenth 5 the
            // track is 100 units long, so a player at z 50 fills the bar halfway.
            progress.fillAmount = player.position.z / (curLvData.Lenth * 20);

            //控制地面掉落
            if (dropTimeCount > dropInterval) {
                // Subtracting instead of zeroing keeps any leftover time. Each interval drops the
                // first row still under the bases group, if one remains.
                dropTimeCount -= dropInterval;
                if (raceTrack.GetChild(0).childCount > 0)
                    raceTrack.GetChild(0).GetChild(0).GetComponent<FloorScript>().DropDown();
            }
        }

        // While fading out, each frame multiplies the volume by (1 - fadeCount), and fadeCount
        // grows with elapsed time, so the volume reaches zero once about one second has passed.
        if (bFadeout) {                     //淡出
            fadeCount += Time.deltaTime;
            bgmSource.volume = bgmSource.volume - bgmSource.volume / 1f * fadeCount;
        } else if (bFadein) {               //淡入
            fadeCount += Time.deltaTime;
            // Fade-in ramps linearly from 0 to the music slider value over one second, matching
            // the one-second wait in BgmFadeIn.
            bgmSource.volume = music.value / 1f * fadeCount;
        }
    }

    private void UpdateTimeDisplay() {
        // The drop timer pauses while the player is in the _Trans state.
        if (player.GetComponent<PlayerScript>().state != PlayerScript.PlayerState._Trans)
            dropTimeCount += Time.deltaTime;
        //以下为首次游戏，创建教学按钮条件
        if (curLv < 3) {
            // Tutorial prompts pause the game with timeScale 0 near z 5 on level 0 (intro pref 0),
            // near z 20 on level 1 (pref 1) and near z 5 on level 2 (pref 8). They test the
            // previous frame's z within 0.5, and only the first prompt shows the finger.
            if (System.Math.Abs(timeCountBase - 5) < 0.5 && PlayerPrefs.GetInt("intro") == 0 && curLv == 0) {
                uiIntro.SetActive(true);
                uiIntro.GetComponent<IntroScript>().finger.SetActive(true);
                Time.timeScale = 0;
            } else if (System.Math.Abs(timeCountBase - 20) < 0.5 && PlayerPrefs.GetInt("intro") == 1 && curLv == 1) {
                uiIntro.SetActive(true);
                Time.timeScale = 0;
            } else if (System.Math.Abs(timeCountBase - 5) < 0.5 && PlayerPrefs.GetInt("intro") == 8 && curLv == 2) {
                uiIntro.SetActive(true);
                Time.timeScale = 0;
            }
        }
        //以下为时间计时功能实现
        timeCountBase = player.position.z;   //机身位置作为时间基准
        // Runs only when z crosses a whole unit. If several units are crossed in one frame, the
        // steps run once, with the new value.
        if ((int)timeCountBase > timeCount) {      //机身行进一个单位长度
            timeCount = (int)timeCountBase;
            clock_new.text = timeCount.ToString();      //计时器更新显示
            // Fires at the midpoint of each segment. Since ResetData already builds segments 0 and
            // 1, reaching z 10 builds segment 2 at z 40, keeping two segments ahead.
            if (timeCount % 20 == 10) {               //已通过一条赛道
                SetNextTrack();                             //生成下一条赛道
            }
            //以下为通过赛道旋转效果实现
            if (timeCount / rotChangeRate > turnCount) {
                turnCount = timeCount / rotChangeRate;
                if (turnCount % 2 == 0) {
                    GameObject go = Instantiate(Resources.Load<GameObject>("Turn_CCW"), testbin.transform);
                    go.transform.position = new Vector3(0, 0, timeCount);
                } else {
                    GameObject go = Instantiate(Resources.Load<GameObject>("Turn_CW"), testbin.transform);
                    go.transform.position = new Vector3(0, 0, timeCount);
                }
            }
        }
    }

    void Initialize() {
        state = GameState._Preparing;

        // The camera's rigidbody later moves at the player's normal speed, so the two keep pace.
        camaraSpeed = player.GetComponent<PlayerScript>().speed_normal;

        InitOwnedSkins();
        InitUsingSkin();

        SetGObyState();
    }

    /// <summary>
    /// Every model JsonWorker reports as unlocked is marked unlocked on the choosing stage at
    /// startup.
    /// </summary>
    public void InitOwnedSkins() {
        List<JsonWorker.ModelData> temp = JsonWorker.GetModelsUnlocked();
        for(int i = 0; i < temp.Count; i++) {
            cs.UnlockModelSimple(temp[i]);
        }
    }

    private void InitUsingSkin() {
        // The defaults, set 2 and model id 0, describe the starting look. Only a saved choice that
        // differs from them triggers the slot scrolling and model swap.
        int ban = PlayerPrefs.GetInt("mdset", 2);
        int mod = PlayerPrefs.GetInt("mdid", 0);
        cs.mdUsing_id = mod;
        cs.mdUsing_set = ban;
        // Slots are moved by their offset from the defaults; after that, slot index 2 holds the
        // chosen model that gets spawned on the player.
        if (ban != 2 || mod != 0) {
            if (ban != 2) {
                bs.deltaIndex = ban - 2;
                bs.SetSlotsByDeltaIndex();
            }
            if (mod != 0) {
                cs.deltaIndex = mod;
                cs.SetSlotsByDeltaIndex();
            }
            cs.AddMdByNum();
            // The old model is removed from under the player's first child and the chosen one is
            // created there. Destroy is deferred to the end of the frame, so both briefly coexist.
            Destroy(player.GetChild(0).GetChild(0).gameObject);
            Instantiate(cs.playerModels[cs.modNum[2]], player.GetChild(0));
            bs.SetCustoms(ban);
        }
    }

    private void UpdateSignData() {
        // A new calendar day shows sign-in only after level index 2 and while fewer than 7 days
        // are signed. It also stores today's date and clears the video and draw counters for the
        // day.
        if (!IsOneDay(this.signData, System.DateTime.Today)) {
            if (curLv > 2 && signNum < 7) {
                signmodule.gameObject.SetActive(true);
                signmodule.SignNew();
            }
            this.signData = System.DateTime.Today;
            PlayerPrefs.SetString("signData", signData.ToString());

            watchCountToday = 0;
            PlayerPrefs.SetInt("wctoday", 0);

            drawModule.drawTimesToday = 0;
            PlayerPrefs.SetInt("dttoday", 0);
            // Setting this to -1 makes the first draw click of the day build new wheel data.
            lastDraw = drawModule.drawTimesToday - 1;
        }
        else {
            // On the same day, the counters are reloaded, and the video and draw buttons are
            // greyed if today's limit of 5 is already used.
            watchCountToday = PlayerPrefs.GetInt("wctoday");

            drawModule.drawTimesToday = PlayerPrefs.GetInt("dttoday");
            lastDraw = drawModule.drawTimesToday - 1;

            if(watchCountToday == 5) {
                menuVideoImg.color = new Color(77f / 255, 77f / 255, 77f / 255);
            }
            if (drawModule.drawTimesToday == 5) {
                menuDrawImg.color = new Color(77f / 255, 77f / 255, 77f / 255);
            }
        }

    }

    //游戏启动时，初始化各种参数
    private void ResetData() {
        //清空赛道
        int temp = raceTrack.childCount;
        // DestroyImmediate removes each child right away, so index 0 always points to the next
        // one. A deferred Destroy would leave the old groups in place, and the new groups would
        // not become children 0 and 1.
        for (int i = 0; i < temp; i++) {
            DestroyImmediate(raceTrack.GetChild(0).gameObject);
        }

        // The order matters: bases is created first so it becomes child 0, and trigs becomes child
        // 1.
        GameObject bases = new GameObject("bases");
        bases.transform.parent = raceTrack;
        bases.transform.localPosition = Vector3.zero;
        bases.transform.localRotation = Quaternion.identity;

        GameObject trigs = new GameObject("trigs");
        trigs.transform.parent = raceTrack;
        trigs.transform.localPosition = Vector3.zero;
        trigs.transform.localRotation = Quaternion.identity;

        timeCount = 0;
        timeCountBase = 0;
        dropTimeCount = 0;
        turnCount = 0;

        dieCount = 0;

        trackLocation = 0;

        raceTrack.rotation = Quaternion.identity;
        // The next counter-clockwise tap turns 3 into 0 and plays "rotateCCW1".
        rotateIndex = 3;

        retryCount = 0;

        curTrack = 0;

        // The level must be loaded before curLvTrackIndex is sized from its length.
        LoadLevel(curLv);           //读取当前等级数据
        curLvTrackIndex = new int[curLvData.Lenth];

        // curTrack is 0 here, so segment 0 uses the first difficulty in the level list.
        SetRandTrack_new(curLvData.LvData[curTrack]);        //生成起始赛道

        // SetNextTrack moves curTrack to 1 and builds segment 1 at z 20. For a one-segment level
        // it is skipped, and the midpoint call at z 10 later tags the final row "over".
        if (curLvData.Lenth > 1)
            SetNextTrack();          //预先生成另一条赛道

        player.GetComponent<PlayerScript>().Reset();//重置玩家状态

        curCRindex = 0;
        curCR = cameraRotations[curCRindex];

        // The camera is placed along the first stored rotation at the measured distance, then
        // given a forward velocity equal to the player's normal speed.
        Camera.main.transform.rotation = curCR;
        Camera.main.transform.position = player.position - Camera.main.transform.forward * cameraDistance;
        Camera.main.transform.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, camaraSpeed);
    }

    public void SetRandTrack_new(int diff) {
        List<JsonWorker.TrackData> tds = JsonWorker.GetTracks(diff);        //获取难度对应的赛道
        // JsonWorker must return at least one track for this difficulty; Random.Range(0, n) yields
        // 0 to n-1.
        int rand = Random.Range(0, tds.Count);
        Transform t = CreateTrack(tds[rand]);                   //生成赛道
        // The emptied container object stays parented under raceTrack after bases and trigs.
        t.SetParent(raceTrack);
        curLvTrackIndex[trackLocation] = rand;

        // The post-increment places this segment at the current slot and moves trackLocation on to
        // the next one.
        t.position = new Vector3(0, 0, 20 * trackLocation++);   //设置生成位置
        t.localRotation = Quaternion.identity;

        int child = t.childCount;
        // All children except the last are floor rows and go to bases. GetChild(0) is used each
        // time because reparenting removes the child from t.
        for (int i = 0; i < child - 1; i++) {
            t.GetChild(0).parent = raceTrack.GetChild(0);            //将赛道组放入场景中的基础组
        }
        // The trigger is the last child because CreateTrack adds it after the 20 rows.
        t.GetChild(0).parent = raceTrack.GetChild(1);           //将赛道触发器放入触发器组
    }

    public void SetFixedTrack() {
        // The death z is truncated to a whole unit. dieZ / 20 gives the segment index and dieZ %
        // 20 the row within it.
        int dieZ = (int)player.GetComponent<PlayerScript>().diePosZ;
        UnityEngine.Debug.Log(dieZ);
        List<JsonWorker.TrackData> tds;
        //删除一部分下一条赛道并生成上一条赛道
        if (dieZ > 20 && dieZ % 20 < 3) {       //若刚进入一条新赛道
            tds = JsonWorker.GetTracks(JsonWorker.levels[curLv].LvData[dieZ/20 - 1]);
            Transform tBk = CreateTrack(tds[curLvTrackIndex[dieZ/20-1]]);      //生成上一条赛道
            tBk.SetParent(raceTrack);

            tBk.position = new Vector3(0, 0, 20 * (dieZ/20 - 1));     //设置位置
            tBk.localRotation = Quaternion.identity;

            // Only the last 5 of the previous segment's 20 rows are kept. Destroy is deferred, so
            // nPre below still counts the removed rows, and they are moved to bases before they
            // disappear.
            for (int i = 0; i < 15; i++)
                Destroy(tBk.GetChild(i).gameObject);           //删除另一赛道的一部分

            int nPre = tBk.childCount;
            for (int i = 0; i < nPre-1; i++) {
                tBk.GetChild(0).parent = raceTrack.GetChild(0);             //将赛道组放入场景中的基础组
            }
            tBk.GetChild(0).parent = raceTrack.GetChild(1);                 //将赛道触发器放入触发器组
        }

        // The current segment is rebuilt from the same stored track choice, so its layout matches
        // the run that died.
        curTrack = dieZ / 20;
        tds = JsonWorker.GetTracks(JsonWorker.levels[curLv].LvData[dieZ/20]);
        Transform tPre = CreateTrack(tds[curLvTrackIndex[dieZ/20]]);         //生成新的当前赛道
        tPre.SetParent(raceTrack);

        tPre.position = new Vector3(0, 0, 20 * (dieZ/20));      //设置位置
        tPre.localRotation = Quaternion.identity;

        // Without a next segment, SetNextTrack would build from the slot right after the current
        // one; the branch below moves this one further on.
        trackLocation = dieZ / 20 + 1;      //当前赛道在前，下一条赛道在后

        // Clears the lane objects from the row before the death row through seven rows after it.
        // For example, dieZ 45 clears rows 4 to 12, giving the player room to restart.
        for (int i = dieZ % 20 - 1; i < dieZ % 20 + 8; i++) {//删除部分可穿过的物体
            // The bounds skip negative rows and the trigger, which is the last child and has no
            // lane slots.
            if (i > -1 && i < tPre.childCount - 1) {
                Transform floor = tPre.GetChild(i);
                for (int j = 0; j < 4; j++) {
                    if (floor.GetChild(j).childCount > 0)
                        Destroy(floor.GetChild(j).GetChild(0).gameObject);
                }
            }
        }

        // The last row before the trigger is tagged "over" so that reaching it can end the level.
        if (dieZ / 20 + 1 == curLvData.LvData.Length)      //if currently the last track
            tPre.GetChild(tPre.childCount - 2).tag = "over";

        int child = tPre.childCount;
        for (int i = 0; i < child - 1; i++) {
            tPre.GetChild(0).parent = raceTrack.GetChild(0);            //将赛道组放入场景中的基础组
        }
        tPre.GetChild(0).parent = raceTrack.GetChild(1);                //将赛道触发器放入触发器组

        // Setting curTrack here keeps the next midpoint SetNextTrack call moving on to the segment
        // after this one.
        if (dieZ / 20 + 1 < curLvData.LvData.Length) {             //若不为最后一条赛道时，生成另一赛道
            curTrack = dieZ / 20 + 1;

            tds = JsonWorker.GetTracks(JsonWorker.levels[curLv].LvData[dieZ / 20 + 1]);
            Transform tNext = CreateTrack(tds[curLvTrackIndex[dieZ / 20 + 1]]);//生成下一赛道
            tNext.SetParent(raceTrack);

            tNext.position = new Vector3(0, 0, 20 * (dieZ / 20 + 1));       //设置位置
            tNext.localRotation = Quaternion.identity;

            trackLocation = dieZ / 20 + 2;
            if (dieZ / 20 + 2 == curLvData.LvData.Length)                   //下一赛道为最后一个时
                tNext.GetChild(tNext.childCount - 2).tag = "over";

            // Death in rows 17 to 19 also clears the first five rows of the next segment, since
            // the player restarts close to it.
            if (dieZ % 20 > 16) {                       //删除部分穿过的物体
                for (int i = 0; i < 5; i++) {
                    Transform floor = tNext.GetChild(i);
                    for (int j = 0; j < 4; j++) {
                        if (floor.GetChild(j).childCount > 0)
                            Destroy(floor.GetChild(j).GetChild(0).gameObject);
                    }
                }
            }

            int childNext = tNext.childCount;
            for (int i = 0; i < childNext - 1; i++) {
                tNext.GetChild(0).parent = raceTrack.GetChild(0);           //将赛道组放入场景中的基础组
            }
            tNext.GetChild(0).parent = raceTrack.GetChild(1);               //将赛道触发器放入触发器组
        }
    }

    private Transform CreateTrack(JsonWorker.TrackData data) {
        // A new empty object at the origin holds the segment. Rows are created at world z 0 to 19,
        // and SetRandTrack_new or SetFixedTrack moves the whole group later.
        GameObject go = new GameObject("track" + data.Difficulty.ToString());
        for (int z = 0; z < 20; z++) {
            Transform temp = Instantiate(trackElement[0], new Vector3(0, 0, z), Quaternion.identity, go.transform);
            temp.GetComponent<FloorScript>().zPos = z;

            // Each row uses five values in data.Tracks: four lane cells followed by a trick
            // number. For example, row 3 reads Tracks[15] to Tracks[18] for lanes and Tracks[19]
            // for the trick.
            if(data.Tracks[z*5+4] > 0) {
                for(int i = 0; i < 4; i++) {
                    // A row with a trick number gets a wall in all four lanes, each carrying the
                    // same count and a hidden number sprite raised 4 units; OnGamingTouch counts
                    // these down.
                    var w = Instantiate(walls[Random.Range(0, walls.Length)], temp.GetChild(i)).gameObject.GetComponent<WallScript>();
                    w.type = WallScript.WallType._Trick;
                    w.trickNum = data.Tracks[z * 5 + 4];
                    w.showTrickNum = Instantiate(Resources.Load<GameObject>("ShowTrickNum"), temp.GetChild(i));
                    w.showTrickNum.transform.Translate(0, 4, 0, Space.Self);
                    w.showTrickNum.transform.localScale = new Vector3(0.4f, 0.4f, 1);
                    w.showTrickNum.GetComponent<SpriteRenderer>().sprite = numberSp[w.trickNum];
                    w.showTrickNum.SetActive(false);
                }
            } else {
                // Lane values: 0 leaves the slot empty, 1 places an item or sometimes a treasure
                // box, 2 a random wall, 3 a door, and 4 a trap only from level index 2 on; on
                // earlier levels 4 leaves the slot empty.
                for (int x = 0; x < 4; x++) {
                    if (data.Tracks[z * 5 + x] == 1) {
                        // About one lane item in five becomes a treasure box with a ping-pong
                        // animation.
                        if (Random.Range(0, 100) < 20) {
                            var t = Instantiate(trackElement[5], temp.GetChild(x));//20% to create giftbox
                            t.GetComponent<Tresure>().SetBase(temp);
                            t.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
                        } else {
                            Instantiate(trackElement[1], temp.GetChild(x));
                        }
                    } else if (data.Tracks[z * 5 + x] == 2) {
                        Instantiate(walls[Random.Range(0, walls.Length)], temp.GetChild(x));
                    } else if (data.Tracks[z * 5 + x] == 3) {
                        var d = Instantiate(trackElement[3], temp.GetChild(x));
                        d.GetComponent<DoorScript>().SetBase(temp);
                    } else if (data.Tracks[z * 5 + x] == 4 && curLv >= 2) {
                        var trap = Instantiate(trackElement[4], temp.GetChild(x));
                        // A trap hides the row's child 4 and, if present, shows child 6.
                        temp.GetChild(4).gameObject.SetActive(false);
                        if (temp.childCount > 6)
                            temp.GetChild(6).gameObject.SetActive(true);
                        var tp = trap.GetComponent<TrapScript>();
                        // p ranges over 0 to 99: 10% forward, 10% backward, 20% dead, 20% freeze,
                        // 20% mist and 20% speed.
                        int p = Random.Range(0, 100);
                        if (p < 10)
                            tp.type = TrapScript.TrapType._Forward;
                        else if (p < 20)
                            tp.type = TrapScript.TrapType._Backward;
                        else if (p < 40)
                            tp.type = TrapScript.TrapType._Dead;
                        else if (p < 60)
                            tp.type = TrapScript.TrapType._Freeze;
                        else if (p < 80)
                            tp.type = TrapScript.TrapType._Mist;
                        else
                            tp.type = TrapScript.TrapType._Speed;
                        tp.SetMatByType();
                    }
                }
            }
        }
        // Added last so it is the segment's final child, which the reparenting code relies on.
        Instantiate(trackTrigger, new Vector3(0, 0, 9), Quaternion.identity, go.transform);     //下一赛道触发器
        return go.transform;
    }

    private void LoadLevel(int id) {
        // Level ids in JsonWorker start at 1, while curLv starts at 0.
        curLvData = JsonWorker.GetLevelByID(id + 1);
    }

    public void SetNextTrack() {
        ++curTrack;
        // Past the last segment, no more track is built; instead, the last row under bases, which
        // belongs to the newest segment, is tagged "over".
        if (curTrack< curLvData.LvData.Length)
            SetRandTrack_new(curLvData.LvData[curTrack]);
        else
            raceTrack.GetChild(0).GetChild(raceTrack.GetChild(0).childCount - 1).tag = "over";
    }

    //游戏及各界面状态管理函数
    public void SetGObyState() {
        // Each state sets the objects it needs. _Setting and _Pause only turn on their own panel
        // and leave the rest as they were.
        switch (state) {
            case GameState._Preparing:

                // Time resumes on return to the menu, which undoes the pause set by the tutorial
                // or by _Pause.
                Time.timeScale = 1;

                chooseLight.gameObject.SetActive(false);
                gamelight.gameObject.SetActive(true);
                gamelight.intensity = 0.8f;
                RenderSettings.ambientLight = new Color(169f / 255, 169f / 255, 191f / 255);

                raceTrack.gameObject.SetActive(false);
                player.gameObject.SetActive(false);

                choosingBar.gameObject.SetActive(false);
                choosingBan.gameObject.SetActive(false);

                uiTitle.SetActive(true);
                uiPlay.SetActive(false);
                uiChoosing.SetActive(false);
                uiSetting.SetActive(false);
                uiDying.SetActive(false);
                uiIntro.SetActive(false);
                uiSettingNew.SetActive(false);

                // bFirstSign opens the sign-in panel once, on the next menu entry.
                if (bFirstSign) {
                    bFirstSign = false;
                    signmodule.gameObject.SetActive(true);
                    signmodule.SignNew();
                }

                // The result also stores the unlockable skin index used later by OnChooseClick.
                if (NewSkinHint(out newskinNum))
                    titleNew.SetActive(true);
                else
                    titleNew.SetActive(false);

                // The menu music is restarted only when another clip is loaded, so moving between
                // menu screens does not restart it.
                if (bgmSource.clip != menuBgm) {
                    bgmSource.clip = menuBgm;
                    bgmSource.volume = music.value;
                    bgmSource.Play();
                }

                HideTestbin();

                StopFireworksNew();
                break;
            // Dying and winning share the uiDying panel and show different children on it.
            case GameState._Dying:

                uiTitle.SetActive(false);
                uiPlay.SetActive(false);
                uiChoosing.SetActive(false);
                uiSetting.SetActive(false);
                uiDying.SetActive(true);
                uiIntro.SetActive(false);

                winWin.SetActive(false);
                winNext.SetActive(false);
                uiLight.SetActive(false);
                dieLost.SetActive(true);
                dieRetryBg.SetActive(true);
                dieChance.SetActive(true);
                dieRecover.SetActive(true);
                // bShowReju chooses whether the decline button or the watch button is shown.
                if (bShowReju) {
                    dieReju.SetActive(true);
                    dieWatch.SetActive(false);
                } else {
                    dieReju.SetActive(false);
                    dieWatch.SetActive(true);
                }

                score_new.text = timeCount.ToString();
                break;
            case GameState._Wining:

                uiTitle.SetActive(false);
                uiPlay.SetActive(false);
                uiChoosing.SetActive(false);
                uiSetting.SetActive(false);
                uiDying.SetActive(true);
                uiIntro.SetActive(false);

                winWin.SetActive(true);
                winNext.SetActive(true);
                uiLight.SetActive(true);
                dieLost.SetActive(false);
                dieRetryBg.SetActive(false);
                dieChance.SetActive(false);
                dieRecover.SetActive(false);
                

                score_new.text = timeCount.ToString();

                PlayFireworksNew();
                break;
            // Entering this state always plays the theme clip from the start, including on
            // continue and retry.
            case GameState._Playing:

                uiPlay.SetActive(true);
                uiChoosing.SetActive(false);
                uiSetting.SetActive(false);
                uiDying.SetActive(false);
                uiTitle.SetActive(false);
                uiIntro.SetActive(false);
                uiSettingNew.SetActive(false);

                raceTrack.gameObject.SetActive(true);
                player.gameObject.SetActive(true);

                choosingBar.gameObject.SetActive(false);
                choosingBan.gameObject.SetActive(false);

                Time.timeScale = 1;

                coinTxt.text = coinNum.ToString();
                clock_new.text = timeCount.ToString();
                levelTxt.text = "Level " + (curLv+1).ToString();

                // curTheme must be a valid index into themeBgms.
                bgmSource.clip = themeBgms[curTheme];
                bgmSource.volume = music.value;
                bgmSource.Play();

                StopFireworksNew();
                break;

            // The choosing stage uses its own lighting and a dark ambient colour, and hides the
            // track and player.
            case GameState._Choosing:

                uiTitle.SetActive(false);
                uiPlay.SetActive(false);
                uiChoosing.SetActive(true);
                uiSetting.SetActive(false);
                uiDying.SetActive(false);
                uiIntro.SetActive(false);

                chooseLight.gameObject.SetActive(true);
                gamelight.gameObject.SetActive(true);
                gamelight.intensity = 1.4f;
                RenderSettings.ambientLight = new Color(14f / 255, 14f / 255, 16f / 255);

                raceTrack.gameObject.SetActive(false);
                player.gameObject.SetActive(false);

                choosingBar.gameObject.SetActive(true);
                choosingBan.gameObject.SetActive(true);

                break;

            case GameState._Setting:

                uiSetting.SetActive(true);

                break;
            // Pausing stops scaled time, but coroutines that wait on frames keep running.
            case GameState._Pause:

                Time.timeScale = 0;
                uiSettingNew.SetActive(true);

                break;
            default:
                break;
        }
    }

    public void OnGamingTouch() {
        // Taps are ignored in three cases: outside the _Normal and _Stop player states, while the
        // _Freeze, _Forward or _Backward buff is set, or while a rotation clip is still playing.
        // This keeps rotations from overlapping.
        if (player.GetComponent<PlayerScript>().state != PlayerScript.PlayerState._Normal && player.GetComponent<PlayerScript>().state != PlayerScript.PlayerState._Stop)
            return;
        if ((player.GetComponent<PlayerScript>().buffState & PlayerScript.BuffState._Freeze) > 0 || (player.GetComponent<PlayerScript>().buffState & PlayerScript.BuffState._Forward) > 0 || (player.GetComponent<PlayerScript>().buffState & PlayerScript.BuffState._Backward) > 0)
            return;
        if (floorAnim.isPlaying)
            return;

        // The rotate sound plays before the trick check, so every accepted tap is heard.
        PlayRotateAu();
        // While the player is set to pass trick walls, each tap lowers every listed wall's count
        // by one and updates its sprite. When any count reaches 0, the first four walls in the
        // list shrink and lose their number sprites, and the flag is cleared.
        if (player.GetComponent<PlayerScript>().bStartPlayTrick) {//将要旋转通过赛道，若播放魔法
            //获取需要穿越的Walls，及魔法数-1
            List<WallScript> walls = player.GetComponent<PlayerScript>().trickNumWalls;
            for (int i = 0; i < walls.Count; i++) {
                WallScript tw = walls[i];
                int temp = --tw.trickNum;
                walls[i].showTrickNum.GetComponent<SpriteRenderer>().sprite = numberSp[temp];

                // The inner loop reads exactly four walls, matching the four lane walls
                // CreateTrack makes for a trick row.
                if (temp == 0) {
                    for (int j = 0; j < 4; j++) {
                        WallScript trickWall = player.GetComponent<PlayerScript>().trickNumWalls[j];
                        Destroy(trickWall.showTrickNum);
                        trickWall.PlayShrink();
                    }
                    player.GetComponent<PlayerScript>().bStartPlayTrick = false;
                    break;
                }
            }
        }

        string animName;
        // The same block parity as the turn markers decides the direction. For example, starting
        // from rotateIndex 3, a counter-clockwise tap moves it to 0 and plays "rotateCCW1".
        if (timeCount / rotChangeRate % 2 == 0) {
            rotateIndex = (++rotateIndex) % 4;
            animName = "rotateCCW" + (rotateIndex + 1).ToString();
            floorAnim.Play(animName);
        } else {
            // Clockwise plays the clip for the current index and only then steps back one place,
            // since adding 3 mod 4 equals subtracting 1. From index 0 it plays "rotateCW1" and
            // moves to 3.
            animName = "rotateCW" + (rotateIndex + 1).ToString();
            floorAnim.Play(animName);
            rotateIndex = (rotateIndex + 3) % 4;
        }
    }

    public void OnBeginClick() {
        PlayButtonAu();
        state = GameState._Playing;
        // The track is rebuilt before SetGObyState activates it, so the player never sees an empty
        // or stale track.
        ResetData();
        SetGObyState();           
    }

    public void OnChooseClick(Transform btn) {
        PlayButtonAu();
        StartCoroutine(ButtonEffect(btn));
        state = GameState._Choosing;
        // The choosing stage uses a fixed camera pose, and stopping the rigidbody keeps the camera
        // from drifting.
        Camera.main.transform.position = new Vector3(10.77f, 8.37f, -7.34f);
        Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Camera.main.transform.eulerAngles = new Vector3(30, -55, 0);
        // If a skin has just become unlockable, both slot sets scroll by their offset from the
        // centre slot 2 so that skin is shown first.
        if(newskinNum != -1) {
            int ban = JsonWorker.models[newskinNum].Sets;
            int mod = JsonWorker.models[newskinNum].Id;
            int banNow = bs.bannerNum[2];
            int modNow = cs.modNum[2];
            if (ban != banNow || mod != modNow) {
                if (ban != banNow) {
                    bs.deltaIndex = ban - banNow;
                    bs.SetSlotsByDeltaIndex();
                }
                if (mod != modNow) {
                    cs.deltaIndex = mod - modNow;
                    cs.SetSlotsByDeltaIndex();
                }
                cs.AddMdByNum();
            }

        }
        SetGObyState();
    }

    public void OnSettingClick() {
        PlayButtonAu();
        state = GameState._Setting;
        SetGObyState();
    }

    public void OnPauseClick(Transform btn) {
        PlayButtonAu();
        StartCoroutine(ButtonEffect(btn));
        // Music is paused here; entering _Playing on continue calls Play again, which starts the
        // clip over.
        bgmSource.Pause();
        state = GameState._Pause;
        SetGObyState();
    }

    public void OnContinueClick() {
        PlayButtonAu();
        // Resuming re-enters _Playing, which also restores timeScale to 1.
        bgmSource.UnPause();
        state = GameState._Playing;
        SetGObyState();
    }

    /// <summary>
    /// Ends the process immediately, as the Escape key does in Update.
    /// </summary>
    public void OnExitClick() {
        PlayButtonAu();
        Process.GetCurrentProcess().Kill();
    }

    public void OnBackClickSimple() {
        PlayButtonAu();
        // Leaving from the pause screen clears the player's buffs and equipment; other states go
        // straight to the menu.
        if (state == GameState._Pause) {
            PlayerScript ps = player.GetComponent<PlayerScript>();
            ps.CleanBuff();
            ps.ResetEquipment();
        }
        BackToMenu();
    }

    /// <summary>
    /// Acts only on the win and death screens; in every other state the click does nothing.
    /// </summary>
    public void OnBackClick() {
        PlayButtonAu();
        if (state == GameState._Wining) {
            BackToMenu();
        }
        else if (state == GameState._Dying) {
            dieCount++;
            if (dieCount > 1) {
                BackToMenu();
            }
            else {
                BackToMenu();
            }
        }
    }

    public void BackToMenu() {
        state = GameState._Preparing;
        SetGObyState();
        // Resets the player animation wrap mode on leaving a run.
        player.GetComponent<PlayerScript>().anim.wrapMode = WrapMode.Default;  //only for clear
        bIaPlayedonNothing = false;
    }

    /// <summary>
    /// A tap outside the panel closes settings only; other states ignore it.
    /// </summary>
    public void OnTouchBlank() {
        if(state == GameState._Setting) {
            state = GameState._Preparing;
            SetGObyState();
        }
    }

    /// <summary>
    /// Effects toggle between 0 and full volume, and both effect sources follow the slider.
    /// </summary>
    public void OnEffectMute(Transform btn) {
        StartCoroutine(ButtonEffect(btn));
        if (effects.value > 0) {
            effects.value = 0;
            effectSource.volume = 0;
            coineffSource.volume = 0;
            settsound.text = "Off";
        }
        else {
            effects.value = 1;
            effectSource.volume = 1;
            coineffSource.volume = 1;
            settsound.text = "On";
        }
    }

    /// <summary>
    /// Music toggles between 0 and half volume. A zero value is not saved by Update, so the last
    /// audible level persists.
    /// </summary>
    public void OnMusicMute(Transform btn) {
        StartCoroutine(ButtonEffect(btn));
        if (music.value > 0) {
            music.value = 0;
            bgmSource.volume = 0;
            settmusic.text = "Off";
        }
        else {
            music.value = 1f/2;
            bgmSource.volume = 1f/2;
            settmusic.text = "On";
        }
    }

    public void OnSettLanClick(Transform btn) {
        StartCoroutine(ButtonEffect(btn));
        settLan.SetActive(true);
    }

    /// <summary>
    /// The global language is set before relocalizing; the settings language label is refreshed on
    /// its own.
    /// </summary>
    public void OnSettLanChineseClick() {
        LocalizationManager.lan = LocalizationManager.Language.cn;
        LocalizationManager.GetInstance.DoLocalization();
        settlan.GetComponent<IntroText>().LocalizeText();
        settLan.SetActive(false);
    }

    public void OnSettLanEnglishClick() {
        LocalizationManager.lan = LocalizationManager.Language.en;
        LocalizationManager.GetInstance.DoLocalization();
        settlan.GetComponent<IntroText>().LocalizeText();
        settLan.SetActive(false);
    }

    public void OnSettLanBlankClick() {
        settLan.SetActive(false);
    }

    public void OnRetryClick() {
        PlayButtonAu();

        // Only one continue is allowed per run, because ResetData sets retryCount back to 0.
        if (retryCount < 1)
        {
            GetRetry();
        }
    }

    public void GetRetry() {
        bRetryVideoPlaying = false;

        retryCount++;

        // Each continue also counts toward the total video views that can unlock skins in
        // NewSkinHint.
        ++watchCountTotal;
        PlayerPrefs.SetInt("wctotal", watchCountTotal);

        RetryLevel();
    }

    public void RetryLevel() {
        //清空赛道
        int temp = raceTrack.childCount;
        // The groups are cleared and recreated as in ResetData, because SetFixedTrack places rows
        // into raceTrack's children 0 and 1.
        for (int i = 0; i < temp; i++) {
            DestroyImmediate(raceTrack.GetChild(0).gameObject);
        }
        GameObject bases = new GameObject("bases");
        bases.transform.parent = raceTrack;
        bases.transform.localPosition = Vector3.zero;
        bases.transform.localRotation = Quaternion.identity;
        GameObject trigs = new GameObject("trigs");
        trigs.transform.parent = raceTrack;
        trigs.transform.localPosition = Vector3.zero;
        trigs.transform.localRotation = Quaternion.identity;

        //执行放置地形
        SetFixedTrack();

        //时间及动画累计重置
        dropTimeCount = 0;

        //time variables reset
        timeCount = (int)player.GetComponent<PlayerScript>().diePosZ;
        // turnCount is recomputed from the restart position, so no turn marker is created again
        // for the current block.
        turnCount = timeCount / rotChangeRate;

        //重置玩家
        player.GetComponent<PlayerScript>().Reset();
        // The player restarts at the death z, half a unit above the floor.
        player.transform.position = new Vector3(0, 0.5f, timeCount);

        //调整相机位置及角度
        Camera.main.transform.position = cameraDiePos;
        Camera.main.transform.rotation = curCR;

        state = GameState._Playing;
        SetGObyState();
    }

    public void OnNextLevelClick() {
        // A full garbage collection runs before the next level is built.
        System.GC.Collect();
        PlayButtonAu();
        if (state == GameState._Wining) {
            GotoNextLevel();
        }
        else if (state == GameState._Dying) {
            dieCount++;
            if (dieCount > 1) {
                dieCount = 0;
                GotoNextLevel();
            }
            else {
                GotoNextLevel();
            }
        }
    }

    public void GotoNextLevel() {
        state = GameState._Playing;
        // GotoNextLevel rebuilds from the current curLv; it does not change curLv itself.
        ResetData();
        SetGObyState();
        player.GetComponent<PlayerScript>().anim.wrapMode = WrapMode.Default;  //only for clear
        bIaPlayedonNothing = false;
    }

    public void OnMenuVideoClick(Transform btn) {
        StartCoroutine(ButtonEffect(btn));
        PlayButtonAu();

        // Extra clicks after five views today do nothing.
        if (watchCountToday < 5)
            GetVideoCoin();
    }

    private void GetVideoCoin() {
        ++watchCountToday;
        PlayerPrefs.SetInt("wctoday", watchCountToday);
        if (watchCountToday == 5)
            menuVideoImg.color = new Color(77f / 255, 77f / 255, 77f / 255);

        ++watchCountTotal;
        PlayerPrefs.SetInt("wctotal", watchCountTotal);


        // Each view grants 10 coins, which are saved and shown on both coin labels.
        coinNum += 10;
        PlayerPrefs.SetInt("coin", coinNum);
        coinTxt.text = coinNum.ToString();
        coinTxt_cho.text = coinNum.ToString();
    }


    public void OnMenuNoAdsClick() {
        
    }

    public void OnMenuDrawClick(Transform btn) {
        StartCoroutine(ButtonEffect(btn));
        
        if(drawModule.drawTimesToday < 5) {
            // New wheel data is rolled only after a draw has been used since the last build, so
            // reopening the panel shows the same wheel.
            if (drawModule.drawTimesToday != lastDraw) {
                drawModule.RandData();
                drawModule.BuildGOByData();
                lastDraw = drawModule.drawTimesToday;
            }
            drawModule.panel.SetActive(true);
        }
    }

    public void OnMenuSettingClick(Transform btn) {
        StartCoroutine(ButtonEffect(btn));
        uiSetting.SetActive(true);
    }

    public void OnMenuShopClick(Transform btn) {
        StartCoroutine(ButtonEffect(btn));
        shop.ChooseTest();
        shop.ReFreshSlotShow();
        shop.gameObject.SetActive(true);
    }

    public void OnMenuInventroyClick(Transform btn) {
        StartCoroutine(ButtonEffect(btn));
        inventroy.ChooseTest();
        inventroy.ReFreshSlotShow();
        inventroy.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts the clip at once and lets Update raise the volume for one second.
    /// </summary>
    public IEnumerator BgmFadeIn(AudioClip cl) {
        bgmSource.clip = cl;
        bgmSource.Play();

        fadeCount = 0;
        bFadein = true;

        yield return new WaitForSeconds(1f);
        bFadein = false;
    }

    /// <summary>
    /// Each path fades out over one second, then either fades in the new clip, switches to it
    /// directly, or stops playback.
    /// </summary>
    public IEnumerator BgmFadeOut(AudioClip cl = null, bool fadein = true) {
        if (cl != null) {                       //播放下一段
            if (fadein) {                           //使用淡入淡出
                fadeCount = 0;
                bFadeout = true;
                yield return new WaitForSeconds(1f);
                bFadeout = false;
                // Started by method name, so the string must match BgmFadeIn exactly.
                StartCoroutine("BgmFadeIn", cl);
            }
            else {                                  //直接切换
                fadeCount = 0;
                bFadeout = true;
                yield return new WaitForSeconds(1f);
                bFadeout = false;
                bgmSource.clip = cl;
                bgmSource.Play();
            }
        }
        else {                                  //直接淡出并停止播放
            fadeCount = 0;
            bFadeout = true;
            yield return new WaitForSeconds(1f);
            bFadeout = false;
            bgmSource.Stop();
        }
    }


    /// <summary>
    /// Compares calendar dates only, so any two times on the same day match.
    /// </summary>
    bool IsOneDay(System.DateTime t1, System.DateTime t2) {
        return (t1.Year == t2.Year) && (t1.Month == t2.Month) && (t1.Day == t2.Day);
    }

    private void OnApplicationQuit() {
    }

    //音效控制
    public void PlayCoinAu() {
        // Coins use their own source, so a coin pickup does not cut off the rotate or button
        // sound. The other effects share effectSource, and each new one replaces the last.
        coineffSource.clip = getCoin;
        coineffSource.Play();
    }

    public void PlayRotateAu() {
        effectSource.clip = clickRot;
        effectSource.Play();
    }

    public void PlayButtonAu() {
        effectSource.clip = clickBtn;
        effectSource.Play();
    }

    public void PlayVictoryAu() {
        effectSource.clip = victory;
        effectSource.Play();
    }

    public void PlayLoseAu() {
        effectSource.clip = lose;
        effectSource.Play();
    }

    /// <summary>
    /// Shows one firework object for one second of scaled time.
    /// </summary>
    public IEnumerator PlayFireworks() {
        fireworks[3].SetActive(true);
        yield return new WaitForSeconds(1f);
        fireworks[3].SetActive(false);
    }

    private void PlayFireworksNew() {
        ps_fireworks.gameObject.SetActive(true);
        ps_fireworks.Play(true);
    }

    private void StopFireworksNew() {
        ps_fireworks.Stop();
        ps_fireworks.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs a 300-second cooldown. The draw button is disabled and its label greyed during it, and
    /// the button is enabled again afterward only if fewer than five draws were made today.
    /// </summary>
    public IEnumerator StartDrawCountdown() {
        drawCountdown = 5*60;
        SetCountdownTxt();
        drawCountdownTxt_draw.transform.parent.GetChild(0).GetComponent<Text>().color = Color.grey;
        drawModule.but.interactable = false;
        // WaitForSeconds uses scaled time, so the cooldown stops while timeScale is 0.
        for (int i = 0; i < 5*60; i++) {
            yield return new WaitForSeconds(1);
            drawCountdown--;
            SetCountdownTxt();
        }
        drawCountdownTxt_menu.text = "";
        drawCountdownTxt_draw.text = "";
        drawCountdownTxt_draw.transform.parent.GetChild(0).GetComponent<Text>().color = Color.white;
        if (drawModule.drawTimesToday < 5)
            drawModule.but.interactable = true;
    }

    public void SetCountdownTxt() {
        int m = drawCountdown / 60;
        int s = drawCountdown % 60;
        // Minutes are shown without padding and seconds as two digits, so 125 seconds shows as
        // "2:05".
        string text = m.ToString() + ':' + s.ToString("d2");
        drawCountdownTxt_menu.text = text;
        drawCountdownTxt_draw.text = text;
    }

    //旋转转场特效
    public void SetTransStageOn() {
        // Freezes the game and shows a copy of the player's model flying away on the background
        // camera.
        Time.timeScale = 0;

        Transform temp = Instantiate(player.GetChild(0));
        // The copy's model parts are moved to layer 8, which the background camera can render.
        for(int i = 0; i < temp.GetChild(0).childCount; i++) {
            temp.GetChild(0).GetChild(i).gameObject.layer = 8;
        }
        temp.parent = bgCamera.transform;
        temp.localPosition = Vector3.zero;

        turnBG.SetActive(true);
        turnWP.SetActive(true);
        uiPlay.SetActive(false);
        // XOR hides these three layers only while their bits are set; SetTransStageOff puts them
        // back with OR.
        Camera.main.cullingMask ^= (1 << LayerMask.NameToLayer("game"));
        Camera.main.cullingMask ^= (1 << LayerMask.NameToLayer("door"));
        Camera.main.cullingMask ^= (1 << LayerMask.NameToLayer("turn"));

        StartCoroutine(RotateToDisappear(temp));
    }

    public void SetTransStageOff() {
        turnBG.SetActive(false);
        turnWP.SetActive(false);
        uiPlay.SetActive(true);
        // OR restores each layer whether or not it was hidden.
        Camera.main.cullingMask |= (1 << LayerMask.NameToLayer("game"));
        Camera.main.cullingMask |= (1 << LayerMask.NameToLayer("door"));
        Camera.main.cullingMask |= (1 << LayerMask.NameToLayer("turn"));

        Time.timeScale = 1;
    }

    private IEnumerator RotateToDisappear(Transform mod) {
        Vector3 end = turnWP.transform.position;
        // yield return null keeps running while timeScale is 0. Over 60 frames the copy moves 30%
        // of the remaining way toward turnWP each frame and shrinks to about 0.95^60, roughly 5%
        // of its size.
        for (int i = 0; i < 60; i++) {
            mod.position = Vector3.Lerp(mod.position, end, 0.3f);
            // Once the loop ends, the copy is destroyed and the normal view and time scale come
            // back.
            mod.localScale = new Vector3(mod.localScale.x * 0.95f, mod.localScale.y * 0.95f, mod.localScale.z * 0.95f);
            mod.Rotate(2, 4, 6, Space.Self);
            yield return null;
        }
        Destroy(mod.gameObject);
        SetTransStageOff();
    }

    //测试用函数
    public void HideTestbin() {
        // Hides the turn markers created under testbin during a run; they are deactivated, not
        // destroyed.
        for (int i = 0; i < testbin.transform.childCount; i++) {
            testbin.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first model in the list that is still locked and meets its condition on coins,
    /// level index or total videos. For example, a coin condition of 500 with 520 coins gives that
    /// index; with no match it returns -1.
    /// </summary>
    private bool NewSkinHint(out int index) {
        for (int i = 0; i < JsonWorker.models.Count; i++) {
            if (JsonWorker.models[i].State == JsonWorker.ModState._Not_unlocked) {
                switch (JsonWorker.models[i].Condition) {
                    case JsonWorker.UlCondition._Coin:
                        if (coinNum >= JsonWorker.models[i].ConCtrl) {
                            index = i;
                            return true;
                        }
                        break;
                    case JsonWorker.UlCondition._Level:
                        if (curLv >= JsonWorker.models[i].ConCtrl) {
                            index = i;
                            return true;
                        }
                        break;
                    case JsonWorker.UlCondition._Video:
                        if (watchCountTotal >= JsonWorker.models[i].ConCtrl) {
                            index = i;
                            return true;
                        }
                        break;
                }
            }
        }
        index = -1;
        return false;
    }

    //前置雾
    public IEnumerator MistOn() {
        // Slides both mist panels 15 units per frame toward the centre, about 30 frames from -450
        // and 450, then snaps them to exactly zero.
        while (mist_left.localPosition.x < 0) {
            mist_left.Translate(15, 0, 0, Space.Self);
            mist_right.Translate(-15, 0, 0, Space.Self);
            yield return null;
        }
        mist_left.localPosition = Vector3.zero;
        mist_right.localPosition = Vector3.zero;
    }

    public IEnumerator MistOff() {
        // Moves the panels back out at the same rate and snaps them to -450 and 450.
        while (mist_left.localPosition.x > -450) {
            mist_left.Translate(-15, 0, 0, Space.Self);
            mist_right.Translate(15, 0, 0, Space.Self);
            yield return null;
        }
        mist_left.localPosition = new Vector3(-450, 0, 0);
        mist_right.localPosition = new Vector3(450, 0, 0);
    }

    //按钮的显示效果
    public IEnumerator ButtonEffect(Transform btn) {
        // Over six frames the button scales 1, 0.9, 0.8, then 0.7, 0.8, 0.9, and it ends at full
        // size.
        for(int i = 0; i < 3; i++) {
            btn.localScale = new Vector3(1 - 0.1f * i, 1 - 0.1f * i, 1 - 0.1f * i);
            yield return null;
        }
        for (int i = 0; i < 3; i++) {
            btn.localScale = new Vector3(0.7f + 0.1f * i, 0.7f + 0.1f * i, 0.7f + 0.1f * i);
            yield return null;
        }
        btn.localScale = Vector3.one;
    }

    /// <summary>
    /// The numeric values are fixed explicitly; code here compares states only by name.
    /// </summary>
    public enum GameState {
        _Preparing = 0,
        _Playing = 1,
        _Pause = 2,
        _Setting = 3,
        _Dying = 4,
        _Wining = 5,
        _Choosing = 6
    }

    //过关作弊相关
    public void OnCheatClick() {
        // Adds 50 of each item id from 1 to 6 and sets the level index to 49, shown as "Level 50".
        // It changes only memory; the level is not written to PlayerPrefs here.
        for (int i = 1; i < 7; i++) {
            inventroy.AddItem(i, 50);
        }
        curLv = 49;
        // Every model is marked unlocked in JsonWorker and also on the choosing stage.
        for(int i = 0; i < JsonWorker.models.Count; i++) {
            JsonWorker.models[i].State = JsonWorker.ModState._Unlocked;
            cs.UnlockModelSimple(JsonWorker.models[i]);
        }
    }

    public void TransPics() {
        // The language enum's numeric value indexes every sprite array, so each array needs one
        // entry per language.
        int index = (int)LocalizationManager.lan;
        titleimg.sprite = titlesp[index];
        invimg.sprite = invsp[index];
        shopimg.sprite = shopsp[index];
        settimg.sprite = settsp[index];
        pauseimg.sprite = pausesp[index];

        bs.bannerTexes[0] = theme0sp[index];
        bs.bannerTexes[1] = theme1sp[index];
        bs.bannerTexes[2] = theme2sp[index];
        bs.bannerTexes[3] = theme3sp[index];
        bs.bannerTexes[4] = theme4sp[index];
    }
}
