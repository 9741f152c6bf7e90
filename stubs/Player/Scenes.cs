// Stands in for the Unity player (scenes built in code): the Splash and Main scenes as the objects, names and
// serialized fields the scripts find and bind; art is blank.
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    // The panels of MainCanvas (the effects flying over it are not panels).
    public static readonly string[] Panels =
    {
        "GoldPanel", "MainMenuPanel", "GameMenuPanel", "ResurrectionPanel", "DefeatedMenuPanel", "SelectSkillPanel",
        "SettingMenuPanel", "SignInMenuPanel", "SpinPanel", "WeaponLottery"
    };

    public static void Register()
    {
        Host.RegisterScene("Splash", BuildSplash);
        Host.RegisterScene("Main", BuildMain);
    }

    static void BuildSplash()
    {
        new GameObject("Splash").AddComponent<Splash>();
        NewCamera();
    }

    static void BuildMain()
    {
        new GameObject("GameStart").AddComponent<GameStart>();
        NewCamera();
        new GameObject("PieceRoot").transform.position = new Vector3(0, 2.5f, 0);

        Transform knifeRoot = new GameObject("KnifeRoot").transform;
        Child("KnifeRootOrigin", knifeRoot, new Vector3(0, -5));
        Child("KnifeRootUp", knifeRoot, new Vector3(0, -6.2f));
        Child("KnifeRootLeft", knifeRoot, new Vector3(-2.5f, -4.5f));
        Child("KnifeRootRight", knifeRoot, new Vector3(2.5f, -4.5f));
        Child("NotUseRoot", knifeRoot, new Vector3(0, -20));
        Child("skill_ready", knifeRoot, Vector3.zero).SetActive(false);

        GameObject canvasObject = new GameObject("MainCanvas", typeof(RectTransform));
        canvasObject.AddComponent<Canvas>();
        canvasObject.AddComponent<UIPanelSwitch>();
        Transform canvas = canvasObject.transform;

        UIGoldPanel gold = Ui<UIGoldPanel>("GoldPanel", canvas);
        gold.coinText = Label("CoinText", gold.transform, "0");
        gold.coinText.gameObject.AddComponent<ChangingNumber>();
        gold.coinObj = Ui<Image>("CoinIcon", gold.transform).gameObject;
        Ui<Image>("skill_snow_bg", canvas, false);

        UIMainMenuButtonEvent mainMenu = Ui<UIMainMenuButtonEvent>("MainMenuPanel", canvas);
        BuildGameMenu(canvas);
        BuildResurrection(canvas);
        GameObject defeated = Ui("DefeatedMenuPanel", canvas, false);
        UISkillKnifePanelEvent skillKnife = Ui<UISkillKnifePanelEvent>("SelectSkillPanel", canvas, false);
        BuildSettings(canvas);
        BuildSignIn(canvas);
        UISpin spin = BuildSpin(canvas);
        // Last, so that it shows over the menus that open it.
        UILottery lottery = BuildLottery(canvas);
        spin.uiLottery = lottery;
        BuildMainMenu(mainMenu, skillKnife, spin);
        BuildDefeated(defeated, lottery);
        BuildSkillKnife(skillKnife, lottery);
        lottery.skillKnifePanel = skillKnife;
    }

    static void NewCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.AddComponent<Camera>().orthographicSize = 9.6f;
        go.transform.position = new Vector3(0, 0, -10);
    }

    static void BuildMainMenu(UIMainMenuButtonEvent menu, UISkillKnifePanelEvent skillKnife, UISpin spin)
    {
        Transform t = menu.transform;
        menu.skillKnifePanel = skillKnife;
        menu.uiSpin = spin;
        Button(t, "PlayButton", menu.OnPlayButton, "PLAY", "main_play");
        menu.skillNew = NewMark(Button(t, "SkillButton", menu.OnSkillButton, "SKILL", "main_skill"));
        menu.weaponNew = NewMark(Button(t, "WeaponButton", menu.OnWeaponButton, "WEAPON", "main_weapon"));
        Button(t, "SpinButton", menu.OnSpinButton, "SPIN", "main_spin");
        Button(t, "SettingButton", menu.OnSettingButton, "SETTING", "main_setting");
    }

    static GameObject NewMark(Button button)
    {
        GameObject mark = Label("New", button.transform, "NEW").gameObject;
        mark.SetActive(false);
        return mark;
    }

    static void BuildGameMenu(Transform canvas)
    {
        GameObject panel = Ui("GameMenuPanel", canvas, false);
        panel.AddComponent<Image>();
        UIGameMenu menu = panel.AddComponent<UIGameMenu>();
        Transform t = panel.transform;
        menu.PicePanle = Ui("PicePanle", t);
        menu.DefBg = Ui<Image>("DefBg", t);
        menu.DefBg.gameObject.SetActive(false);
        menu.scoreText = Label("ScoreText", t, "0");
        menu.scoreText.gameObject.AddComponent<ChangingNumber>();
        Label("LvScore", t, "").gameObject.AddComponent<UILvScore>();
        menu.knifeTitle = Ui("KnifeTitle", t);
        menu.knifeTip = Ui("KnifeTip", t);
        menu.knifeTip.AddComponent<Image>();
        menu.knifeTip.transform.position = new Vector3(-4, -7);
        menu.knifeTip.SetActive(false);
        menu.skillIcon = new List<Image> { Ui<Image>("SkillIcon1", t), Ui<Image>("SkillIcon2", t) };
        menu.perfectObj = Label("Perfect", t, "PERFECT").gameObject;
        menu.perfectObj.SetActive(false);
        menu.ComBoObj = Label("ComBo", t, "COMBO").gameObject;
        Child("NUM", menu.ComBoObj.transform, Vector3.zero).AddComponent<SpriteRenderer>();
        menu.ComBoObj.SetActive(false);
        for (int i = 0; i < 10; i++)
        {
            menu.pic.Add(Resources.Load<Sprite>("Art/combo/num_" + i));
        }
        menu.notuseKnife = Resources.Load<Sprite>("Art/knife_tip/knife_notuse");
        menu.usedKnife = Resources.Load<Sprite>("Art/knife_tip/knife_used");
        menu.skillKnife = Resources.Load<Sprite>("Art/knife_tip/knife_skill");
    }

    static void BuildResurrection(Transform canvas)
    {
        UIContinue cont = Ui<UIContinue>("ResurrectionPanel", canvas, false);
        Transform t = cont.transform;
        Label("Title", t, "CONTINUE?", "continue_title");
        cont.slider = Ui<Slider>("Slider", t);
        cont.slider.maxValue = 8;
        cont.continueAnimation = Ui<SkeletonGraphic>("ContinueAnimation", t);
        Button(t, "ContinueBtn", cont.OnContinue, "CONTINUE", "continue_ad");
        Button(t, "ThanksBtn", cont.OnOver, "NO, THANKS", "continue_thanks");
    }

    static void BuildDefeated(GameObject panel, UILottery lottery)
    {
        Transform t = panel.transform;
        Text cur = Label("CurrentScore", t, "0");
        Text high = Label("HighScore", t, "");
        UIDefeatedMenuButtonEvent menu = panel.AddComponent<UIDefeatedMenuButtonEvent>();
        Set(menu, "curtText", cur);
        Set(menu, "highText", high);
        menu.uiLottery = lottery;
        Button ad = Button(t, "AdButton", menu.OnClickAd, "+0");
        menu.btnAd = ad.gameObject;
        menu.btnAdText = ad.transform.Find("Text").GetComponent<Text>();
        menu.btnAdCoin = Ui<Image>("Coin", ad.transform).gameObject;
        menu.btnAdSkill = Ui<Image>("Skill", ad.transform).gameObject;
        Button(t, "HomeButton", menu.OnHomeBtn, "HOME", "result_home");
        Button(t, "RestartButton", menu.OnRestart, "RESTART", "result_restart");
        Button(t, "NextButton", menu.OnClickTestNextBtn, "NEXT");
        Button(t, "LastButton", menu.OnClickTestLastBtn, "LAST");
    }

    static void BuildSkillKnife(UISkillKnifePanelEvent menu, UILottery lottery)
    {
        Transform t = menu.transform;
        UISkillKnifeSwitchAnimation anim = menu.gameObject.AddComponent<UISkillKnifeSwitchAnimation>();
        menu.uiLottery = lottery;

        // Shared part: lottery and video buttons, titles, page dots, close and page arrows.
        menu.commonPanel = Ui("CommonPanel", t).GetComponent<RectTransform>();
        Transform common = menu.commonPanel;
        menu.spinBtn = Button(common, "SpinBtn", menu.OnClickSpin, "0").gameObject;
        menu.wuqi = Label("Wuqi", common, "WEAPON", "equipment_weapon").gameObject;
        menu.skill = Label("Skill", common, "SKILL", "equipment_skill").gameObject;
        menu.adsBtn = Button(common, "AdsBtn", menu.OnClickVideo, "FREE COINS").gameObject;
        menu.adsBtn_Grey = Ui<Image>("AdsBtn_Grey", common).gameObject;
        menu.adsBtn_Grey.SetActive(false);
        // The skill video button shows with the skill title, on the skill page only.
        menu.skillAdsBtn = Button(menu.skill.transform, "SkillAdsBtn", menu.OnClickSpin, "FREE SKILL").gameObject;
        menu.skillAdsBtn_Grey = Ui<Image>("SkillAdsBtn_Grey", menu.skill.transform).gameObject;
        menu.skillAdsBtn_Grey.SetActive(false);
        menu.weaponType = Label("WeaponType", common, "");
        menu.uiPageTab = Ui<UISkill_Knife_PageTab>("PageTab", common);
        menu.uiPageTab.interval = 60;
        Ui<Image>("Dot", menu.uiPageTab.transform).gameObject.SetActive(false);
        Button(common, "CloseButton", menu.CloseMenu, "CLOSE");

        // Skill page: two equip slots and the parent that holds an icon while it is dragged.
        menu.skillPanel = Ui("SkillPanel", t).GetComponent<RectTransform>();
        UISelectSkillButtonEvent skills = menu.skillPanel.gameObject.AddComponent<UISelectSkillButtonEvent>();
        RectTransform dragParent = Ui("DragParent", menu.skillPanel).GetComponent<RectTransform>();
        var allSkillImages = new List<Image>();
        SkillBarFrame bar1 = SkillBar("SkillBar1", skills, new Vector3(-250, 400), allSkillImages);
        SkillBarFrame bar2 = SkillBar("SkillBar2", skills, new Vector3(250, 400), allSkillImages);
        Set(skills, "skillBar1", bar1);
        Set(skills, "skillBar2", bar2);
        Set(skills, "AllImages", allSkillImages);
        SkillBarReceiver receiver1 = bar1.transform.Find("IconParent/SkillBarIcon").gameObject.AddComponent<SkillBarReceiver>();
        Set(receiver1, "myGod", menu.skillPanel);
        Set(receiver1, "myParent", bar1);
        SkillBarReceivertwo receiver2 = bar2.transform.Find("IconParent/SkillBarIcon").gameObject.AddComponent<SkillBarReceivertwo>();
        Set(receiver2, "myGod", menu.skillPanel);
        Set(receiver2, "myParent", bar2);

        // Weapon page: previews of the weapon and of the equipped skills.
        menu.knifePanel = Ui("KnifePanel", t).GetComponent<RectTransform>();
        Transform k = menu.knifePanel;
        UISelectWeaponButtonEvent weapons = k.gameObject.AddComponent<UISelectWeaponButtonEvent>();
        Label("desc3", k, "Won from bosses").gameObject.SetActive(false);
        Label("desc4", k, "Won on the prize wheel").gameObject.SetActive(false);
        weapons.lockTip = Ui<Image>("LockTip", k).gameObject;
        weapons.lockTipText = Label("LockTipText", weapons.lockTip.transform, "");
        weapons.lockTip.SetActive(false);
        weapons.bigImage = Ui<Image>("BigImage", k);
        weapons.bigImage2 = Ui<Image>("BigImage2", k);
        weapons.icon1 = Ui<Image>("Icon1", k);
        weapons.icon2 = Ui<Image>("Icon2", k);
        weapons.weaponType = Label("WeaponType", k, "");
        weapons.contentPanel = Ui("ContentPanel", k).transform;
        weapons.pageTab = menu.uiPageTab.transform;
        weapons.skillPanel = skills;
        Set(weapons, "AllImages", new List<Image> { weapons.bigImage, weapons.icon1, weapons.icon2 });

        // Pager: content holds the panel template, then the skill panel, then one panel per weapon type
        // (SelectWeaponFrame starts at child 2).
        GameObject scroll = Ui("ScrollView", t);
        scroll.transform.localPosition = new Vector3(0, -200);
        ScrollRect rect = scroll.AddComponent<ScrollRect>();
        UIScrollView view = scroll.AddComponent<UIScrollView>();
        UIScrollClick click = scroll.AddComponent<UIScrollClick>();
        view.sb = Ui<Scrollbar>("Scrollbar", scroll.transform);
        view.content = Ui("Content", scroll.transform).GetComponent<RectTransform>();
        view.contentObject = view.content;
        view.panelPrefab = Ui("Panel", view.content, false);
        view.imagePrefab = ImageTemplate(scroll.transform);
        view.skillDragParent = dragParent;
        view.uiSkillKnifePanelEvent = menu;
        view.uiSkill_Knife_PageTab = menu.uiPageTab;
        rect.content = view.content;
        rect.horizontalScrollbar = view.sb;
        click.uiScrollView = view;
        click.uiSelectSkillButtonEvent = skills;
        click.uiSelectWeaponButtonEvent = weapons;
        menu.uiScrollView = view;
        bar1.uiScrollView = view;
        bar2.uiScrollView = view;
        Button(common, "LeftButton", () => view.SelectPageDynamic(-1), "<").transform.localPosition = new Vector3(-450, -200);
        Button(common, "RightButton", () => view.SelectPageDynamic(1), ">").transform.localPosition = new Vector3(450, -200);

        anim.weaponPanel = weapons;
        anim.skillPanel = skills;
        k.gameObject.SetActive(false);
        menu.skillPanel.gameObject.SetActive(false);
    }

    static SkillBarFrame SkillBar(string name, UISelectSkillButtonEvent skills, Vector3 position, List<Image> images)
    {
        SkillBarFrame frame = Ui<SkillBarFrame>(name, skills.transform);
        Transform t = frame.transform;
        t.localPosition = position;
        frame.myGod = skills;
        Label("SkillName", t, "");
        Label("SkillLevel", t, "");
        Label("Describe", t, "");
        images.Add(Ui<Image>("bar", t));
        Transform iconParent = Ui("IconParent", t).transform;
        Image icon = Ui<Image>("SkillBarIcon", iconParent);
        images.Add(icon);
        Label("SkillLevel", icon.transform, "");
        return frame;
    }

    static GameObject ImageTemplate(Transform parent)
    {
        GameObject go = Ui("Image", parent, false);
        go.tag = "WeaponIcon";
        go.AddComponent<Image>();
        Ui<Image>("knifeImageC", go.transform);
        GameObject levelBg = Ui("skill_level_bg", go.transform, false);
        Label("Text", levelBg.transform, "");
        Ui<Image>("selectImage", go.transform, false);
        Ui<Image>("newImage", go.transform, false);
        return go;
    }

    static UILottery BuildLottery(Transform canvas)
    {
        UILottery lottery = Ui<UILottery>("WeaponLottery", canvas, false);
        Transform t = lottery.transform;
        lottery.icon = Ui<Image>("Icon", t);
        lottery.title = Label("Title", t, "");
        lottery.desc = Label("Desc", t, "");
        Button(t, "CloseButton", lottery.OnClose, "OK");
        return lottery;
    }

    static void BuildSettings(Transform canvas)
    {
        UISettingMenuButtonEvent menu = Ui<UISettingMenuButtonEvent>("SettingMenuPanel", canvas, false);
        Transform t = menu.transform;
        Label("Title", t, "SETTINGS", "setting_title");
        menu.image_sounds = Button(t, "SoundButton", menu.SoundButtonEvent, "SOUND", "setting_sound").GetComponent<Image>();
        menu.image_shake = Button(t, "ShakeButton", menu.VibrationButtonEvent, "VIBRATION", "setting_shake").GetComponent<Image>();
        Button(t, "ReturnButton", menu.ReturnButtonEvent, "BACK");
    }

    static void BuildSignIn(Transform canvas)
    {
        UISIngInMenu menu = Ui<UISIngInMenu>("SignInMenuPanel", canvas, false);
        Transform t = menu.transform;
        Label("Title", t, "DAILY REWARD", "sign_title");
        menu.tripleButton = Button(t, "TripleButton", menu.OnTripleButton, "TRIPLE").gameObject;
        menu.getButton = Button(t, "GetButton", menu.OnGetButton, "GET").gameObject;
        menu.okButton = Button(t, "OKButton", menu.OnOKButton, "OK").gameObject;
        menu.okButton.SetActive(false);
    }

    static UISpin BuildSpin(Transform canvas)
    {
        UISpin spin = Ui<UISpin>("SpinPanel", canvas, false);
        Transform t = spin.transform;
        spin.circle = Ui("Circle", t);
        spin.item = Ui("Item", spin.circle.transform);
        Label("text", spin.item.transform, "");
        Ui<Image>("icon", spin.item.transform);
        Ui<Image>("knife", spin.item.transform);
        spin.btnSpin = Button(t, "SpinButton", spin.OnClickSpin, "SPIN").gameObject;
        spin.btnBonus = Button(t, "BonusButton", spin.OnClickBonus, "BONUS SPIN").gameObject;
        spin.btnThanks = Button(t, "ThanksButton", spin.OnClickThanks, "THANKS").gameObject;
        Button(t, "BackButton", spin.Hide, "BACK");
        spin.timer = Label("Timer", t, "");
        return spin;
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    // Every object under the canvas has a RectTransform, as in Unity.
    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Ui(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text, string key = null)
    {
        Text label = Ui<Text>(name, parent);
        label.text = text;
        if (key != null)
        {
            label.gameObject.AddComponent<LangLabelHelper>().key = key;
        }
        return label;
    }

    static Button Button(Transform parent, string name, UnityAction onClick, string text, string key = null)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        Label("Text", go.transform, text, key);
        return button;
    }

    // Private [SerializeField] fields, as the scene file would set them.
    static void Set(object target, string field, object value)
    {
        // A field name that does not exist makes GetField return null, so this throws
        // NullReferenceException. Unity silently skips an unknown field in a scene file.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
