// The host's part: builds in code what the game's scene and prefabs would hold, with blank
// placeholders for all art and sound, and the values that the inspector would hold.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build fills every static field here and must run before the host reads gc, targets or screens;
/// the host runs it only after Engine.Reset.
/// </summary>
public static class Scene {
    /// <summary>
    /// Built inactive, so the components under it can have their fields wired while the scene is
    /// still off; the host activates it after Build returns.
    /// </summary>
    public static GameObject root;
    public static GameControl gc;
    // The scene components whose handlers a step may name, e.g. "shopslot2" or "wheel".
    public static Dictionary<string, Component> targets = new Dictionary<string, Component>();
    // The screens that the host's state line reports, by name.
    public static Dictionary<string, GameObject> screens = new Dictionary<string, GameObject>();

    /// <summary>
    /// Holds the templates that copies are instantiated from. It has no parent and stays inactive,
    /// so activating root never turns the templates on.
    /// </summary>
    static Transform prefabs;

    /// <summary>
    /// Passing false to SetParent keeps the new object's local position and rotation at identity
    /// under its parent. An object built inactive keeps its whole subtree off.
    /// </summary>
    static GameObject Go(string name, Transform parent, bool active = true) {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Always built active. Empty text unless one is given.
    /// </summary>
    static Text Txt(string name, Transform parent, string text = "") {
        Text t = Go(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The sprite is a blank placeholder named after the object, so several images can share a name
    /// without sharing a sprite.
    /// </summary>
    static Image Img(string name, Transform parent, bool active = true) {
        Image img = Go(name, parent, active).AddComponent<Image>();
        img.sprite = Sp(name);
        return img;
    }

    static Sprite Sp(string name) {
        return new Sprite { name = name };
    }

    static Sprite[] Sps(string name, int n) {
        Sprite[] sps = new Sprite[n];
        for (int i = 0; i < n; i++)
            sps[i] = Sp(name + i);
        return sps;
    }

    static AudioClip Clip(string name) {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Adds a sphere collider of the given radius, then adds T and returns it. For the coin, T is
    /// MeshRenderer, so the call only supplies a collider and a renderer.
    /// </summary>
    static T Collide<T>(GameObject go, float radius) where T : Component, new() {
        go.AddComponent<SphereCollider>().radius = radius;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Templates live under the inactive prefabs holder.
    /// </summary>
    static GameObject Prefab(string name) {
        return Go(name, prefabs);
    }

    /// <summary>
    /// Gives the object a renderer and its own material named after it, so a material can be
    /// swapped on one object without touching the others.
    /// </summary>
    static GameObject Model(string name, Transform parent) {
        GameObject go = Go(name, parent);
        go.AddComponent<MeshRenderer>().material = new Material { name = name };
        return go;
    }

    /// <summary>
    /// The clip is registered under its own name. Its end rotation and end message stay null unless
    /// given.
    /// </summary>
    static void AddClip(Animation anim, string name, float length, Quaternion? end = null, string message = null) {
        anim.AddClip(new AnimationClip { name = name, length = length, endLocalRotation = end, endMessage = message }, name);
    }

    static Slot SlotCell(string name, Transform parent) {
        // The highlight is child 0 of the slot's parent's parent.
        Transform cell = Go(name, parent).transform;
        // Created before the frame, so it lands at child index 0 of the cell.
        // Inventroy.ReFreshSlotShow reaches it through slot.transform.parent.parent.GetChild(0).
        Go("highlight", cell, false);
        Transform frame = Go("frame", cell).transform;
        Slot slot = Go("slot", frame).AddComponent<Slot>();
        slot.img = Img("img", slot.transform);
        slot.numTxt = Txt("num", slot.transform);
        slot.nameTxt = Txt("name", slot.transform);
        slot.equipTxt = Txt("equip", slot.transform);
        // The cell's name keys the Slot component itself, so a step such as
        // shopslot2.OnShopSlotClick calls the handler on that Slot.
        targets[name] = slot;
        return slot;
    }

    public static GameControl Build() {
        // Clearing first keeps a second build from holding components of an earlier scene.
        targets.Clear();
        screens.Clear();
        // Names layers 8, 9 and 10. The door template below is put on layer 10, the one named
        // "door".
        Engine.SetLayer(8, "turn");
        Engine.SetLayer(9, "game");
        Engine.SetLayer(10, "door");

        root = new GameObject("scene");
        root.SetActive(false);
        Transform r = root.transform;
        gc = Go("GameControl", r).AddComponent<GameControl>();
        // Null parent: the templates sit outside root and are not affected by root's activation.
        prefabs = Go("prefabs", null, false).transform;

        // Cameras and lights.
        GameObject cam = Go("Main Camera", r);
        // Tagged MainCamera so the engine can find it as the main camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Rigidbody>();
        cam.transform.position = new Vector3(0, 2.5f, -4);
        // Placed far below the track, at y = -100.
        gc.bgCamera = Go("bgCamera", r).AddComponent<Camera>();
        gc.bgCamera.transform.position = new Vector3(0, -100, 0);
        gc.chooseLight = Go("chooseLight", r).AddComponent<Light>();
        gc.gamelight = Go("gamelight", r).AddComponent<Light>();

        // The race track turns a quarter with each of its clips.
        GameObject track = Go("raceTrack", r);
        gc.raceTrack = track.transform;
        gc.floorAnim = track.AddComponent<Animation>();
        // Clip i of each direction ends at a quarter-turn multiple about z. CCW i ends at 90·i
        // degrees and CW i ends at 90·(i−1), so CW i returns to where CCW i started. For example,
        // CCW2 ends at 180 and CW2 ends at 90.
        for (int i = 1; i <= 4; i++) {
            AddClip(gc.floorAnim, "rotateCCW" + i, 0.2f, Quaternion.Euler(0, 0, 90 * i));
            AddClip(gc.floorAnim, "rotateCW" + i, 0.2f, Quaternion.Euler(0, 0, 90 * (i - 1)));
        }

        // The player: child 0 holds the model.
        GameObject player = Go("player", r);
        // Tagged Player. Until BuildStage adds modelHolder it has no children, so modelHolder
        // becomes its child 0.
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0.5f, 0);
        player.AddComponent<Rigidbody>();
        PlayerScript ps = Collide<PlayerScript>(player, 0.3f);
        ps.speed_normal = 5;
        ps.anim = player.AddComponent<Animation>();
        AddClip(ps.anim, "cheer", 1);
        gc.player = player.transform;

        // Prefabs. A floor's side slots turn around the tunnel's axis, and only the one at the
        // player's side (slot 0 before any turn) is close enough to meet it.
        GameObject floor = Prefab("floor");
        Collide<FloorScript>(floor, 0.3f);
        // Side i is turned 90·i degrees about z and moved 0.5 out along its turned up axis. Side 0
        // sits at (0, 0.5, 0) and side 1 at (−0.5, 0, 0).
        for (int i = 0; i < 4; i++) {
            Transform side = Go("side" + i, floor.transform).transform;
            side.localRotation = Quaternion.Euler(0, 0, 90 * i);
            side.localPosition = side.localRotation * new Vector3(0, 0.5f, 0);
        }
        Model("surface", floor.transform);
        Go("rail", floor.transform);
        // The trap look starts hidden beside the normal surface.
        Model("trapsurface", floor.transform).SetActive(false);

        // Tagged Coin, with a collider and a renderer but no script.
        GameObject coin = Prefab("coin");
        coin.tag = "Coin";
        Collide<MeshRenderer>(coin, 0.3f);
        GameObject door = Prefab("door");
        door.layer = 10;
        Collide<DoorScript>(door, 0.3f);
        GameObject trap = Prefab("trap");
        trap.tag = "Trap";
        trap.AddComponent<MeshRenderer>();
        TrapScript tp = Collide<TrapScript>(trap, 0.3f);
        // Six distinct trap materials, named trap0 to trap5.
        tp.mats = new Material[6];
        for (int i = 0; i < 6; i++)
            tp.mats[i] = new Material { name = "trap" + i };
        GameObject box = Prefab("treasure");
        AddClip(box.AddComponent<Animation>(), "float", 1);
        Collide<Tresure>(box, 0.3f);
        // Fixed order: 0 floor, 1 coin, 2 treasurewall (a bare object), 3 door, 4 trap, 5 treasure
        // box.
        gc.trackElement = new Transform[] { floor.transform, coin.transform, Prefab("treasurewall").transform, door.transform, trap.transform, box.transform };

        gc.walls = new Transform[2];
        for (int i = 0; i < 2; i++) {
            GameObject wall = Prefab("wall" + i);
            // Each wall gets an Animator on a body child, plus its own rise and shrink_model
            // clips. shrink_model carries the end message OnEndofShrink.
            Go("body", wall.transform).AddComponent<Animator>();
            Animation anim = wall.AddComponent<Animation>();
            AddClip(anim, "rise", 0.5f);
            AddClip(anim, "shrink_model", 0.3f, null, "OnEndofShrink");
            Collide<WallScript>(wall, 0.3f);
            gc.walls[i] = wall.transform;
        }
        gc.trackTrigger = Prefab("trigger").AddComponent<WaypointScr>().transform;

        // These three templates are registered with the engine by name, while the other templates
        // are handed to gc through fields.
        GameObject turnCCW = Prefab("Turn_CCW");
        Model("arrow", turnCCW.transform).AddComponent<TurnScript>();
        Engine.RegisterResource("Turn_CCW", turnCCW);
        GameObject turnCW = Prefab("Turn_CW");
        Model("arrow", turnCW.transform).AddComponent<TurnScript>();
        Engine.RegisterResource("Turn_CW", turnCW);
        GameObject trickNum = Prefab("ShowTrickNum");
        trickNum.AddComponent<SpriteRenderer>();
        Engine.RegisterResource("ShowTrickNum", trickNum);
        // Ten sprites, number0 to number9.
        gc.numberSp = Sps("number", 10);

        // Sound: silent clips.
        gc.themeBgms = new AudioClip[] { Clip("theme0") };
        gc.menuBgm = Clip("menu");
        gc.getCoin = Clip("coin");
        gc.clickBtn = Clip("click");
        gc.clickRot = Clip("rotate");
        gc.victory = Clip("victory");
        gc.lose = Clip("lose");
        // Three sources on one object, so music, effects and coin sounds can play at once.
        GameObject audio = Go("audio", r);
        gc.bgmSource = audio.AddComponent<AudioSource>();
        gc.effectSource = audio.AddComponent<AudioSource>();
        gc.coineffSource = audio.AddComponent<AudioSource>();

        gc.dropInterval = 0.5f;

        // The UI is built before the stage because BuildStage relies on gc.player, which is
        // already set by this point.
        BuildUI(Go("canvas", r).transform);
        BuildStage(r);
        return gc;
    }

    static void BuildUI(Transform canvas) {
        GameObject title = Go("title", canvas);
        gc.uiTitle = title;
        gc.titleimg = Img("titleimg", title.transform);
        gc.titleNew = Go("titleNew", title.transform);
        gc.menuVideoImg = Img("menuVideo", title.transform);
        gc.menuDrawImg = Img("menuDraw", title.transform);
        gc.drawCountdownTxt_menu = Txt("drawCountdown", title.transform);
        gc.uiPlay = Go("play", canvas);
        gc.clock_new = Txt("clock", gc.uiPlay.transform, "0");
        gc.progress = Img("progress", gc.uiPlay.transform);
        gc.pauseimg = Img("pauseimg", gc.uiPlay.transform);
        gc.levelTxt = Txt("level", canvas);
        gc.coinTxt = Txt("coin", canvas);
        gc.coinTxt_cho = Txt("coin_cho", canvas);
        gc.uiChoosing = Go("choosing", canvas);
        // Parented to root rather than to the canvas, so FindDeep over the canvas never reaches
        // it.
        gc.testbin = Go("testbin", canvas.parent);

        // Settings: the menu's panel, the pause panel, and the language chooser.
        gc.uiSetting = Go("setting", canvas, false);
        Transform sett = gc.uiSetting.transform;
        gc.settimg = Img("settimg", sett);
        gc.settmusic = Txt("music", sett, "On");
        gc.settsound = Txt("sound", sett, "On");
        gc.settlan = Txt("language", sett);
        // Two language strings, in Language enum order.
        gc.settlan.gameObject.AddComponent<IntroText>().texts = new string[] { "中文", "English" };
        gc.music = Go("musicSlider", sett).AddComponent<Slider>();
        // The initial volumes are 0.5 for music and 1 for effects. Both sliders are registered as
        // targets so a music=… or effects=… step can move them.
        gc.music.value = 0.5f;
        gc.effects = Go("effectSlider", sett).AddComponent<Slider>();
        gc.effects.value = 1;
        targets["music"] = gc.music;
        targets["effects"] = gc.effects;
        gc.settLan = Go("languages", sett, false);
        gc.uiSettingNew = Go("pause", canvas, false);

        // The dying and winning screen.
        gc.uiDying = Go("dying", canvas, false);
        Transform dying = gc.uiDying.transform;
        gc.dieLost = Go("lost", dying);
        gc.dieRetryBg = Go("retryBg", dying);
        gc.dieChance = Go("chance", dying);
        gc.dieRecover = Go("recover", dying);
        gc.winWin = Go("win", dying);
        gc.winNext = Go("next", dying);
        gc.uiLight = Go("light", dying);
        gc.score_new = Txt("score", dying);
        // The watch and rejuvenate buttons start hidden, each with its own fill image as a child.
        Image watch = Img("watch", dying, false);
        gc.dieWatch = watch.gameObject;
        watchVideoScript video = gc.dieWatch.AddComponent<watchVideoScript>();
        video.fill = Img("fill", watch.transform);
        targets["video"] = video;
        Image reju = Img("reju", dying, false);
        gc.dieReju = reju.gameObject;
        RejuvButtonScript rejuv = gc.dieReju.AddComponent<RejuvButtonScript>();
        rejuv.fill = Img("fill", reju.transform);
        // The rejuvenate button holds a reference to the same watch object built just above.
        rejuv.dieWatch = gc.dieWatch;
        targets["reju"] = rejuv;
        // Four firework objects plus one particle system, all starting hidden.
        gc.fireworks = new GameObject[4];
        for (int i = 0; i < 4; i++)
            gc.fireworks[i] = Go("fireworks" + i, dying, false);
        gc.ps_fireworks = Go("ps_fireworks", dying, false).AddComponent<ParticleSystem>();

        // The tutorial: nine pages, and the finger of the first.
        gc.uiIntro = Go("intro", canvas, false);
        // IntroScript counts every child as a page, so the nine pages are its only children. The
        // finger goes under the canvas instead; under intro it would count as a tenth page.
        for (int i = 0; i < 9; i++)
            Img("page" + i, gc.uiIntro.transform);
        // Added while intro is inactive, so its OnEnable waits until the panel is first shown.
        IntroScript intro = gc.uiIntro.AddComponent<IntroScript>();
        intro.finger = Img("finger", canvas, false).gameObject;
        targets["intro"] = intro;

        // The door's transition stage and the mist.
        gc.turnBG = Go("turnBG", canvas, false);
        gc.turnWP = Go("turnWP", canvas, false);
        // The two mist halves start 450 units to either side of the canvas centre.
        gc.mist_left = Img("mist_left", canvas).transform;
        gc.mist_left.localPosition = new Vector3(-450, 0, 0);
        gc.mist_right = Img("mist_right", canvas).transform;
        gc.mist_right.localPosition = new Vector3(450, 0, 0);

        // Shop and inventory, six slots each.
        gc.shop = Go("shop", canvas, false).AddComponent<Shop>();
        // The shop's panel is its own object, so hiding the panel hides the shop component too.
        gc.shop.panel = gc.shop.gameObject;
        gc.inventroy = Go("inventroy", canvas, false).AddComponent<Inventroy>();
        gc.shop.slots = new List<Slot>();
        gc.inventroy.slots = new List<Slot>();
        // Builds one shop cell and one inventory cell per pass, registered as shopslot0–5 and
        // invslot0–5.
        for (int i = 0; i < 6; i++) {
            gc.shop.slots.Add(SlotCell("shopslot" + i, gc.shop.transform));
            gc.inventroy.slots.Add(SlotCell("invslot" + i, gc.inventroy.transform));
        }
        Shop shop = gc.shop;
        shop.cointxt = Txt("coin", shop.transform);
        shop.ui_chosen = Go("chosen", shop.transform);
        shop.chosen_img = Img("img", shop.ui_chosen.transform);
        shop.chosen_name = Txt("name", shop.ui_chosen.transform);
        shop.chosen_des = Txt("des", shop.ui_chosen.transform);
        shop.chosen_des_a = Txt("des_a", shop.ui_chosen.transform);
        Inventroy inv = gc.inventroy;
        // Seven sprites, item0 to item6. Inventroy indexes them by item ID and leaves index 0
        // unused, so IDs 1 to 6 have pictures.
        inv.itemimgs = Sps("item", 7);
        inv.ui_chosen = Go("chosen", inv.transform);
        inv.chosen_img = Img("img", inv.ui_chosen.transform);
        inv.chosen_name = Txt("name", inv.ui_chosen.transform);
        inv.chosen_des = Txt("des", inv.ui_chosen.transform);
        inv.chosen_des_a = Txt("des_a", inv.ui_chosen.transform);
        targets["shop"] = shop;
        targets["inventroy"] = inv;
        gc.shopimg = Img("shopimg", title.transform);
        gc.invimg = Img("invimg", title.transform);

        // The lucky wheel: eight sectors, and the draw button with its label and countdown.
        GameObject wheelPanel = Go("wheel", canvas, false);
        Turntable wheel = Go("disc", wheelPanel.transform).AddComponent<Turntable>();
        wheel.panel = wheelPanel;
        wheel.coinSprite = Sp("coin");
        wheel.sectorImgs = new Image[8];
        wheel.sectorTxts = new Text[8];
        for (int i = 0; i < 8; i++) {
            wheel.sectorImgs[i] = Img("sector" + i, wheel.transform);
            wheel.sectorTxts[i] = Txt("num", wheel.sectorImgs[i].transform);
        }
        wheel.but = Go("draw", wheelPanel.transform).AddComponent<Button>();
        Txt("label", wheel.but.transform, "Draw");
        // The draw countdown text sits under the draw button, next to its label.
        gc.drawCountdownTxt_draw = Txt("countdown", wheel.but.transform);
        gc.drawModule = wheel;
        targets["wheel"] = wheel;

        // The daily sign-in: seven toggles, the flying reward, and where rewards fly to.
        GameObject signPanel = Go("sign", canvas, false);
        Signup sign = signPanel.AddComponent<Signup>();
        sign.panel = signPanel;
        // The back button starts hidden.
        sign.back = Go("signback", signPanel.transform, false).AddComponent<Button>();
        sign.charPos = Go("charPos", canvas).transform;
        sign.InvPos = Go("invPos", canvas).transform;
        // The two places rewards fly to, to the left and right of centre and 300 units up.
        sign.charPos.localPosition = new Vector3(-200, 300, 0);
        sign.InvPos.localPosition = new Vector3(200, 300, 0);
        // Built inactive. GetItem.Awake records the start position only when the object first
        // becomes active.
        sign.gi = Go("getItem", signPanel.transform, false).AddComponent<GetItem>();
        sign.gi.img = sign.gi.gameObject.AddComponent<Image>();
        sign.toggles = new Toggle[7];
        // Seven days, each with a toggle, background and reward images, signed and unsigned
        // sprites, and a hidden mark that carries its animation clip.
        for (int i = 0; i < 7; i++) {
            GameObject day = Go("day" + i, signPanel.transform);
            SignToggle st = day.AddComponent<SignToggle>();
            st.tg = day.AddComponent<Toggle>();
            st.img_bg = Img("bg", day.transform);
            st.img_reward = Img("reward", day.transform);
            st.bg_unsigned = Sp("bg_unsigned");
            st.bg_signed = Sp("bg_signed");
            st.reward_unsigned = Sp("reward_unsigned" + i);
            st.reward_signed = Sp("reward_signed" + i);
            st.sign = Go("mark", day.transform, false);
            AddClip(st.sign.AddComponent<Animation>(), "signmarkanim", 0.5f);
            st.sign.AddComponent<SignMark>();
            // The toggle's new value is dropped; SignToggle.OnToggle is called on every change.
            st.tg.onValueChanged.AddListener(on => st.OnToggle());
            sign.toggles[i] = st.tg;
        }
        gc.signmodule = sign;
        targets["sign"] = sign;

        // Pictures by language, in LocalizationManager.Language order.
        gc.titlesp = Sps("title", 2);
        gc.invsp = Sps("inv", 2);
        gc.shopsp = Sps("shop", 2);
        gc.settsp = Sps("sett", 2);
        gc.pausesp = Sps("pause", 2);
        gc.theme0sp = Sps("theme0_", 2);
        gc.theme1sp = Sps("theme1_", 2);
        gc.theme2sp = Sps("theme2_", 2);
        gc.theme3sp = Sps("theme3_", 2);
        gc.theme4sp = Sps("theme4_", 2);

        // Each name is looked up by depth-first search from the canvas, and the first match wins.
        // A name must therefore be unique under the canvas for the host's state line to report the
        // intended object.
        string[] shown = { "title", "play", "pause", "setting", "languages", "dying", "win", "lost", "watch", "reju",
            "intro", "turnBG", "shop", "inventroy", "wheel", "sign", "signback", "choosing" };
        foreach (string name in shown)
            screens[name] = FindDeep(canvas, name);
    }

    // The choosing stage: five model slots and five banner slots.
    static void BuildStage(Transform r) {
        // Both carousels start inactive, so ChooseScript.Start and BannerScript.OnEnable wait
        // until the stage is shown and all their fields below are set.
        ChooseScript cs = Go("choosingBar", r, false).AddComponent<ChooseScript>();
        BannerScript bs = Go("choosingBan", r, false).AddComponent<BannerScript>();
        gc.cs = cs;
        gc.bs = bs;
        gc.choosingBar = cs.transform;
        gc.choosingBan = bs.transform;
        // Each carousel holds a reference to the other, and every slot below is given both.
        cs.bs = bs;
        bs.cs = cs;
        // Keys at x = −4, 0 and 4 give 0.5 at the outer slot positions and 1 at the centre.
        cs.translating = new AnimationCurve(new Keyframe(-4, 0.5f), new Keyframe(0, 1), new Keyframe(4, 0.5f));
        // The six model templates go under the inactive prefabs holder.
        cs.playerModels = new GameObject[6];
        for (int i = 0; i < 6; i++)
            cs.playerModels[i] = Model("model" + i, prefabs);
        // modelHolder becomes the player's child 0 and starts with a copy of model 0.
        // ChooseScript.OnUseClick and BannerScript.SetCustoms reach it as player.GetChild(0).
        Object.Instantiate(cs.playerModels[0], Go("modelHolder", gc.player).transform);
        cs.slots = new Transform[5];
        bs.slots = new SpriteRenderer[5];
        bs.bannerTexes = new Sprite[5];
        bs.customs = new Material[5];
        for (int i = 0; i < 5; i++) {
            bs.customs[i] = new Material { name = "custom" + i };
            Transform slot = Go("slot" + i, cs.transform).transform;
            // Slot i sits at x = 2i − 4, so slot 0 is at −4, slot 2 is at 0 (the front) and slot 4
            // is at 4.
            slot.localPosition = new Vector3(2 * i - 4, 0, 0);
            SlotScript ss = slot.gameObject.AddComponent<SlotScript>();
            ss.cs = cs;
            ss.bs = bs;
            // The model copy must be created before the lock, because ChooseScript expects the
            // model at child 0 and the lock at child 1. With modNum = {4,5,0,1,2}, slot 0 gets
            // model 4.
            Object.Instantiate(cs.playerModels[cs.modNum[i]], slot);
            Go("lock", slot);
            cs.slots[i] = slot;
            GameObject ban = Go("banner" + i, bs.transform);
            // Each banner sits 2 units above its model slot and is marked as a banner slot.
            ban.transform.localPosition = new Vector3(2 * i - 4, 2, 0);
            SlotScript bss = ban.AddComponent<SlotScript>();
            bss.bBanner = true;
            bss.cs = cs;
            bss.bs = bs;
            bs.slots[i] = ban.AddComponent<SpriteRenderer>();
        }
        targets["choose"] = cs;
        targets["banner"] = bs;
    }

    /// <summary>
    /// Depth-first search in child order that checks t itself first. Returns null when nothing
    /// matches.
    /// </summary>
    static GameObject FindDeep(Transform t, string name) {
        if (t.name == name)
            return t.gameObject;
        for (int i = 0; i < t.childCount; i++) {
            GameObject found = FindDeep(t.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }
}
