/*
 * Runs the main menu screen. Awake hides the mask, the hint dialog and the gold pay button, fills
 * the gold, grand and score labels, starts the "MainBG" music, then branches on
 * MainManager.mShareMode. Developing goes straight to the sliding menu. Test and Production check
 * the stored "Fresh" flag and either do the same or hide the stat widgets and open the FreshPlane
 * panel. Production builds on Android with the White package also wire the hint dialog, gold
 * payment and an "AddGold" listener. StartGame opens TouchPlane, but in Endless mode that package
 * requires 3000 gold; ChangeMode flips the mode and reloads a scene behind the mask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using QFramework;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MainController : MonoBehaviour
{
    public Button Setting;
    public Button ChangeMode;
    public Button StartGame;
    public Text GoldNumber;
    public Text GrandText;
    public Text ScoreNumber;
    public GameObject MoveGroup;
    public GameObject Mesk;
    public GameObject Hit;
    public Text HitText;
    public Text HitLeftText;
    public Text HitRightText;
    public Button GoldPayBT;//金币支付
    /// <summary>
    /// Light grey (210/255, about 0.82 per channel) for the start button label in Normal mode;
    /// EndlessTextColor is black for Endless mode.
    /// </summary>
    private Color NormalTextColor = new Color(210f / 255f, 210f / 255f, 210f / 255f);
    private Color EndlessTextColor = new Color(0f, 0f, 0f);

    private void Awake()
    {
        Mesk.SetActive(false);
        // StartGame gets its listener on every path, while Setting and ChangeMode are wired only
        // inside NormalStartGame, so on the FreshPlane path those two buttons stay hidden and
        // unwired.
        StartGame.onClick.AddListener(StartGameFunc);
        InitText();
        AudioManager.Instance.PlayMusic("MainBG", true);
        Hit.SetActive(false);
        GoldPayBT.gameObject.SetActive(false);
        switch (MainManager.mShareMode)
        {//当前的环境模式
            case EnvironmentMode.Developing:
                NormalStartGame();
                break;
            case EnvironmentMode.Test:
                // When "Fresh" is false, the grand, score and gold widgets and the Setting and
                // ChangeMode buttons are hidden, FreshTextIndex is set to 0, and FreshPlane is
                // loaded on the Top layer instead of the slide-in menu.
                if (GameDataManager.GetBool("Fresh"))
                {
                    NormalStartGame();
                }
                else
                {
                    //Test版FreshPlane
                    GrandText.transform.parent.gameObject.SetActive(false);
                    ScoreNumber.transform.parent.gameObject.SetActive(false);
                    Setting.gameObject.SetActive(false);
                    ChangeMode.gameObject.SetActive(false);
                    GoldNumber.transform.parent.gameObject.SetActive(false);
                    GameDataManager.SetInt("FreshTextIndex", 0);
                    GUIManager.LoadPanel("FreshPlane", UILayer.Top);
                }
                break;
            case EnvironmentMode.Production:
                if (GameDataManager.GetBool("Fresh"))//防止没有载入引导页
                {
                    switch (MainManager.SharePhonePlatform)//当前平台
                    {
                        case PhonePlatfrom.Android:
                            // The Hit dialog's buttons are the parents of its two labels; they get
                            // handlers only in this Production, Android and "Fresh" branch.
                            HitLeftText.transform.parent.GetComponent<Button>().onClick.AddListener(LeftHitFunc);
                            HitRightText.transform.parent.GetComponent<Button>().onClick.AddListener(RightHitFunc);
                            switch (MainManager.SharePackageType)
                            {
                                case PackageType.White:
                                    GoldPayBT.gameObject.SetActive(true);
                                    // The gold pay button opens the same dialog that StartGameFunc
                                    // shows when gold is short, so both routes lead to
                                    // RightHitFunc's payment call.
                                    GoldPayBT.onClick.AddListener(() => { ShowEndlessHit(0); });//金币支付开启
                                    AndroidController.Instance.AndroidPayInit();
                                    // This is registered only for Android White, but OnDestroy
                                    // unregisters it on every path.
                                    EventManager.Register("AddGold", AddGold);
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    // Runs after the platform wiring, so the menu animation starts the same way
                    // with or without the payment setup.
                    NormalStartGame();
                }
                else
                {
                    GrandText.transform.parent.gameObject.SetActive(false);
                    ScoreNumber.transform.parent.gameObject.SetActive(false);
                    Setting.gameObject.SetActive(false);
                    ChangeMode.gameObject.SetActive(false);
                    GoldNumber.transform.parent.gameObject.SetActive(false);
                    GameDataManager.SetInt("FreshTextIndex", 0);
                    GUIManager.LoadPanel("FreshPlane", UILayer.Top);
                }
                break;
        }
    }
    private void OnDestroy()
    {
        EventManager.UnRegister("AddGold", AddGold);
    }

    #region 初始化界面相关
    private void NormalStartGame()
    {
        ChangeMode.onClick.AddListener(ChangeModeFunc);
        Setting.onClick.AddListener(SettingFunc);
        StartGame.gameObject.SetActive(false);
        // Screen.width / 2 is integer division, so on a 1080-wide screen the group starts at x =
        // -540 and StartMove tweens it to 540; a 1081-wide screen gives -540 and 540 too.
        MoveGroup.transform.position = new Vector3(-Screen.width / 2, 0f, 0f);
        StartCoroutine(StartMove());
    }
    IEnumerator StartMove()
    {
        yield return new WaitForSeconds(1f);
        // The start button is hidden in NormalStartGame and reappears only when the 1.5 s tween
        // completes, one second after StartMove begins.
        MoveGroup.transform.DOMoveX(Screen.width / 2, 1.5f)
            .OnComplete(() => { StartGame.gameObject.SetActive(true); });
    }
    private void StartGameFunc()
    {
        // Normal mode always joins. Endless joins unless the build is Production, Android and
        // White with stored gold below 3000, in which case the payment dialog opens instead.
        switch (DataBase.CurrentMode)
        {
            case GameMode.Normal:
                JoinGame();
                break;
            case GameMode.Endless:
                switch (MainManager.mShareMode)
                {
                    case EnvironmentMode.Production:
                        switch (MainManager.SharePhonePlatform)
                        {
                            case PhonePlatfrom.Android:
                                switch (MainManager.SharePackageType)
                                {
                                    case PackageType.White:
                                        if (GameDataManager.GetInt("Gold") >= 3000)
                                        {
                                            JoinGame();
                                        }
                                        else
                                        {
                                            ShowEndlessHit(1);
                                        }
                                        break;
                                    default:
                                        JoinGame();
                                        break;
                                }
                                break;
                            default:
                                JoinGame();
                                break;
                        }
                        break;
                    default:
                        JoinGame();
                        break;
                }
                break;
        }
    }
    #region 无尽进入
    private void JoinGame()
    {
        GUIManager.LoadPanel("TouchPlane", UILayer.Common);
    }
    private void ShowEndlessHit(int index = 0)
    {
        // Hit is shown on every call, but its three texts are set only for Android White;
        // elsewhere it keeps whatever text it already has.
        Hit.SetActive(true);
        switch (MainManager.SharePhonePlatform)
        {
            case PhonePlatfrom.Android:
                switch (MainManager.SharePackageType)
                {
                    case PackageType.White:
                        HitLeftText.text = "取消";
                        HitRightText.text = "6元";
                        HitText.text = "获得3000金币";
                        break;
                }
                break;
        }
    }
    #endregion
    #endregion
    #region 首页弹出退出
    private void LeftHitFunc()
    {
        switch (MainManager.SharePhonePlatform)
        {
            case PhonePlatfrom.Android:
                switch (MainManager.SharePackageType)
                {
                    case PackageType.White:
                        // The cancel button only hides the dialog, and only on Android White.
                        Hit.SetActive(false);
                        break;
                }
                break;
        }
    }
    private void RightHitFunc()
    {
        switch (MainManager.SharePhonePlatform)
        {
            case PhonePlatfrom.Android:
                switch (MainManager.SharePackageType)
                {
                    case PackageType.White:
                        Hit.SetActive(false);
                        // No gold is added here; the gold label changes only when an "AddGold"
                        // event reaches AddGold.
                        AndroidController.Instance.AndroidPay(0, 6f, "3000金币");
                        break;
                }
                break;
        }
    }
    #endregion
    #region 基本功能相关
    private void SettingFunc()
    {
        GUIManager.LoadPanel("SettingPlane", UILayer.Common);
    }
    private void ChangeModeFunc()
    {
        // Each press flips the mode, shows the mask with the new mode's name, restyles the start
        // button and loads a different scene: "001" when switching to Endless, "01" when switching
        // back to Normal.
        switch (DataBase.CurrentMode)
        {
            case GameMode.Normal:
                DataBase.CurrentMode = GameMode.Endless;
                Mesk.GetComponentInChildren<Text>().text = "无尽模式";
                Mesk.SetActive(true);
                StartGame.transform.GetComponentInChildren<Text>().text = "点击此处开始游戏(3000金币)";
                StartGame.transform.GetComponentInChildren<Text>().color = EndlessTextColor;
                StartCoroutine(LoadOtherSence("001"));
                break;
            case GameMode.Endless:
                DataBase.CurrentMode = GameMode.Normal;
                Mesk.GetComponentInChildren<Text>().text = "普通模式";
                Mesk.SetActive(true);
                StartGame.transform.GetComponentInChildren<Text>().text = "点击此处开始游戏";
                StartGame.transform.GetComponentInChildren<Text>().color = NormalTextColor;
                StartCoroutine(LoadOtherSence("01"));
                break;
        }
    }
    /// <summary>
    /// Holds scene activation until Unity reports progress 0.9 (loaded but not yet activated), then
    /// pads the total wait to two seconds: a 0.5 s load waits 1.5 s more, while a 3 s load gives
    /// -1, which yields without a real delay.
    /// </summary>
    IEnumerator LoadOtherSence(string senceName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(senceName);
        async.allowSceneActivation = false;
        float LoadTime = 0;
        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
            // Time.deltaTime is added once per end-of-frame wait, so LoadTime approximates the
            // seconds spent loading.
            LoadTime += Time.deltaTime;
        }
        float LeftTime = 2f - LoadTime;
        yield return new WaitForSeconds(LeftTime);
        // The mask is hidden just before activation, so it covers the whole load and padding
        // period.
        Mesk.SetActive(false);
        async.allowSceneActivation = true;
    }
    #endregion
    #region 文字值的获取展示
    private void InitText()
    {
        GoldNumber.text = GameDataManager.GetInt("Gold").ToString();
        // The stored "Grand" value is used directly as an index into DataBase.Grands.
        GrandText.text = DataBase.Grands[GameDataManager.GetInt("Grand")];
        ScoreNumber.text = GameDataManager.GetInt("Score").ToString();
    }
    private void AddGold()
    {
        // Rereads the saved total instead of taking an amount, so the label shows whatever is
        // stored when the event arrives.
        int gold = GameDataManager.GetInt("Gold");
        GoldNumber.text = gold.ToString();
    }
    #endregion
}
