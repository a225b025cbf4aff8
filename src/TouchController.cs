/*
 * Runs one round of a slicing game: it spawns a moving target, runs a countdown for each swing,
 * lets the player hold a joystick to aim a thin slicing slab and cuts whatever overlaps it on
 * release. It also scores hits, empty swings and wrong hits, and drains a two-layer health bar.
 * Awake leads through Init either to a tutorial panel or to the sword animation, whose completion
 * calls StartGame. StartGame runs the ResetTimeUI coroutine, which waits and spawns the next
 * target. Update drives TimeUpdate every frame, and TouchDown and TouchUp open and close a swing,
 * with SliceFunction resolving the cut. Damage raised through EventManager is queued in
 * TargetCutBlood and applied gradually, and GameOver waits for that queue to empty before deciding
 * between the next level, the end screen or the lose panel.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EzySlice;
using QFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
//控制类碰撞等功能
public class TouchController : MonoBehaviour
{
    #region 属性
    /// <summary>
    /// Set by a cut in the tutorial, and cleared when a swing begins, cuts nothing or hits a wrong
    /// target. ResetTimeUI only advances a tutorial step while it is true.
    /// </summary>
    private bool IsFreshSlice = true;
    /// <summary>
    /// Once set, hits, misses, effects and spawning are ignored. GameOver also uses it as a
    /// re-entry guard, so anything that wants GameOver to run again (CutBloodAnimation, Resurgence,
    /// LoadOtherSence) clears it first.
    /// </summary>
    private bool IsOver = false;
    /// <summary>
    /// First child of the object named "Main Camera". OnJoysticMove rotates it, and its position
    /// and rotation define both the overlap box and the cut plane in SliceFunction.
    /// </summary>
    private Transform Slicer;
    #region 基础属性
    /// <summary>
    /// The joystick's own position is taken as the stick centre and its first child as the knob.
    /// Both feed OnJoysticMove, and the knob size sets the TouchTime marker in ResetTimeUI.
    /// </summary>
    public ETCJoystick joystick;
    public Text debug;
    //新手教程显示
    private bool IsFresh = false;
    /// <summary>
    /// Tutorial step. Steps 0 to 2 each spawn the matching FreshObject entry, and reaching 3 saves
    /// the "Fresh" flag and loads the main panel.
    /// </summary>
    private int FreshNumber = 0;
    public GameObject[] FreshObject;
    /// <summary>
    /// Set while a tutorial panel is showing and cleared by FreshHitComplete. ResetTimeUI will not
    /// advance a step while it is set.
    /// </summary>
    private bool IsShowFreshHit = false;
    /// <summary>
    /// Counts successful swings in step 2. The third one moves the tutorial on to step 3.
    /// </summary>
    private int FreshSliceNumber = 0;
    #endregion
    #region 计分
    /// <summary>
    /// Full health, and also the number of seconds a held stick takes to drain the coloured bar,
    /// because that phase costs one health point per real second.
    /// </summary>
    public float MaxBlood;
    /// <summary>
    /// Falls through queued damage (CutBloodAnimation, SetTouchDownBlood) and through holding the
    /// stick. At zero or below it leads to LoseGame outside the tutorial.
    /// </summary>
    private float CurrentBlood;

    //连击 空砍 误击 漏击 双切
    private int ShortCut = 0;
    /// <summary>
    /// Run of consecutive successful swings. An empty swing or a wrong hit resets it, and in
    /// Endless mode DoubleHit / 10 picks the spawn tier.
    /// </summary>
    private int DoubleHit = 0;
    private int MaxDoubleHit = 0;
    private int FaultHit = 0;
    private int OmitHit = 0;
    /// <summary>
    /// Number of colliders cut by the latest swing. MaxDoubleSlice keeps the best one for the gold
    /// formula in EndGame.
    /// </summary>
    private int DoubleSlice = 0;
    private int MaxDoubleSlice = 0;
    private int CurrentScore = 0;
    #endregion
    #region 时间控制
    //当前的挑战时间
    private float CurrentAttackTime = 0;
    /// <summary>
    /// Length of a swing in seconds. NormalTimeUpdate divides by it so the TouchTime marker and the
    /// TimeLine shrink by their full size over that time.
    /// </summary>
    public float AttackTime = 10;
    /// <summary>
    /// True when no swing countdown is running. Outside the tutorial, ResetTimeUI only starts a
    /// swing when this is true and the stick is up, and SliceFunction only calls ResetTimeUI when
    /// it is true.
    /// </summary>
    private bool IsTimeOver = true;

    //用于时间计时
    private float timer = 0;

    //时间显示的进条
    public RectTransform TouchTime;
    /// <summary>
    /// Set in ResetTimeUI to 90% of the knob's size. NormalTimeUpdate uses them as the per-second
    /// shrink base.
    /// </summary>
    private float TouchTimeWidth;
    private float TouchTimeHeight;
    #endregion

    #region 显示信息面板
    //分数显示
    private bool IsTouchDown = false;
    public Text ScoreText;
    //要求生成的数量显示
    public Text CreateNumberText;
    #endregion
    #region  关卡相关
    /// <summary>
    /// First phase of a held stick: while true, the white mask shrinks. It turns false once the
    /// mask reaches zero width.
    /// </summary>
    private bool IsCutMesk = true;
    /// <summary>
    /// Second phase of a held stick: while true, the coloured bar and health drain. It turns false
    /// at zero width, after which the bar refills.
    /// </summary>
    private bool IsCutBoold = true;
    //当前生成的总数
    private int CreateObjectNumber = 0;
    public int NeedCreateObjectNumber;
    //关卡总数
    public int MaxNoramlLevel;
    //当前关卡
    private int NormalLevel = 0;
    /// <summary>
    /// Prefab pools for Normal levels 0, 1 and 2. CreateNormalObjec picks one entry at random.
    /// </summary>
    public GameObject[] NormalLevel1CreateObject;
    public GameObject[] NormalLevel2CreateObject;
    public GameObject[] NormalLevel3CreateObject;

    /// <summary>
    /// Endless tiers chosen by DoubleHit / 10: 0–9 uses tier 1, 10–19 tier 2, 20–29 tier 3, and
    /// from 30 on nothing spawns.
    /// </summary>
    public GameObject[] EndlessLevel1CreateObject;
    public GameObject[] EndlessLevel2CreateObject;
    public GameObject[] EndlessLevel3CreateObject;

    //当前的运动目标
    private GameObject CurrentMoveObject;

    //时间线
    public RectTransform TimeLine;
    private float TimeLineWidth;

    //槽降速倍率
    public float RetardMultiple;
    //进度时间条、运放动画、切割线等的运动速度
    public float MoveSpeed;

    //出生点，来源于创建时动态获取
    private Transform OriginPos;
    #endregion
    #region HP
    /// <summary>
    /// Active while a cut is resolving and while waiting for the next swing. ResetTimeUI turns it
    /// off once a new target is spawned.
    /// </summary>
    public GameObject ControllMesk;
    public Image BloodColor;
    public GameObject BloodAnimation;
    public GameObject BloodMesk;
    //每秒减少血条的时间
    public float CutBloodMeskSpeed;
    /// <summary>
    /// Damage queued by DropBlood but not yet applied. CutBloodAnimation takes it gradually while
    /// the stick is up, and SetTouchDownBlood takes all of it at once on the next press.
    /// </summary>
    private float TargetCutBlood = 0.0f;
    private bool IsCutting = false;
    #endregion
    #region 效果
    /// <summary>
    /// Read from the saved "ScreenEffect" flag. When it is false, the boom, slice, all-slice and
    /// combo effects return early, but SpicalHitEffect still shows.
    /// </summary>
    private bool IsShowEffect;
    public GameObject Boom;
    public GameObject SliceImage;
    public GameObject AllSlice;
    public GameObject Sword;
    public GameObject DoubleHitImage;
    public GameObject DoubleSliceImage;
    public GameObject SpicalHit;
    public GameObject ColorMesk;
    public GameObject CutBloodMesk;
    public GameObject Mesk;
    /// <summary>
    /// Chooses which label SpicalHitEffect shows.
    /// </summary>
    public enum SpicalHitType
    {
        ShortCut, FaultHit
    }
    #endregion
    #endregion
    #region MonoBehaviour回调
    void Awake()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        TimeUpdate();
    }
    void OnDestroy()
    {
        // Removes exactly the handlers AddEvent registered, so no named event reaches this
        // component after it is destroyed.
        RemoveEvent();
    }
    #endregion
    #region 监听回调
    private void AddEvent()
    {
        // Named events raised outside this class feed the round: queued damage, a target swap,
        // wrong-hit and missed-target counts, the all-slice effect, revival, and closing of the
        // tutorial panel.
        EventManager.Register<float>("DropBlood", DropBlood);
        EventManager.Register("ChangeMoveTarget", ChangeMoveTarget);
        EventManager.Register("FaultHitAddNumber", FaultHitAddNumber);
        EventManager.Register("OmitHitAddNumber", OmitHitAddNumber);
        EventManager.Register("AllSliceHit", AllSliceHit);
        EventManager.Register("Resurgence", Resurgence);
        EventManager.Register("FreshComplete", FreshHitComplete);
    }
    private void RemoveEvent()
    {
        EventManager.UnRegister<float>("DropBlood", DropBlood);
        EventManager.UnRegister("ChangeMoveTarget", ChangeMoveTarget);
        EventManager.UnRegister("FaultHitAddNumber", FaultHitAddNumber);
        EventManager.UnRegister("OmitHitAddNumber", OmitHitAddNumber);
        EventManager.UnRegister("AllSliceHit", AllSliceHit);
        EventManager.UnRegister("Resurgence", Resurgence);
        EventManager.UnRegister("FreshComplete", FreshHitComplete);
    }
    /// <summary>
    /// Runs when a tutorial panel is closed. Clearing IsFreshSlice makes the following ResetTimeUI
    /// take its retry branch and start a swing, instead of advancing the step a second time.
    /// </summary>
    public void FreshHitComplete()
    {
        IsShowFreshHit = false;
        IsFreshSlice = false;
        // Step 0 first plays the sword animation, whose completion calls SwordMoveComplete and
        // then StartGame. Later steps go straight to ResetTimeUI.
        if (FreshNumber == 0)
        {
            SwordMoveEffect();
        }
        else
        {
            StartCoroutine(ResetTimeUI());
        }
    }
    #region 复活按钮相关
    /// <summary>
    /// Revives the player after a loss. It refills health and both bars and sets IsTimeOver true
    /// with the stick up, so the non-tutorial branch of ResetTimeUI starts a new swing. Scores and
    /// counters are kept.
    /// </summary>
    private void Resurgence()
    {
        Debug.Log("复活");
        GUIManager.UnLoadPanel("OverHitPlane");
        CurrentBlood = MaxBlood;
        RectTransform BloodAnimationRect = BloodAnimation.GetComponent<RectTransform>();
        RectTransform BloodMeskRect = BloodMesk.GetComponent<RectTransform>();
        // 874.8 is the full bar width, 1080 × 0.81, the same scale CutBloodAnimation and
        // SetTouchDownBlood use to turn health into pixels.
        Vector2 fullSize = new Vector2(874.8f, BloodAnimation.GetComponent<RectTransform>().rect.height);
        BloodMeskRect.sizeDelta = fullSize;
        BloodAnimationRect.sizeDelta = fullSize;
        // An alpha of 0 hides the tint. CutBloodAnimation and TimeUpdate raise it as 1 − width /
        // 874.8 while the bar shortens.
        BloodColor.color = new Color(255, 255, 255, 0);
        IsTouchDown = false;
        IsTimeOver = true;
        IsOver = false;
        StartGame();
    }
    #endregion
    /// <summary>
    /// Handles a hit on the wrong target. Outside the tutorial it counts the hit, breaks the combo
    /// and takes up to 3 points off. In the tutorial it only clears IsFreshSlice, so the current
    /// step is retried rather than advanced.
    /// </summary>
    private void FaultHitAddNumber()
    {
        Debug.Log("误砍了");
        if (IsOver)
        {
            return;
        }
        BoomEffect();
        SpicalHitEffect(SpicalHitType.FaultHit);
        AudioManager.Instance.PlaySound("FaultHit");
        if (!IsFresh)
        {
            FaultHit++;
            DoubleHit = 0;
            CloseDoubleHit();
            // Score is floored at zero: 5 becomes 2, 3 becomes 0, and 1 becomes 0.
            if (CurrentScore > 3)
            {
                CurrentScore -= 3;
            }
            else
            {
                CurrentScore = 0;
            }
            SetScoreText();
        }
        else
        {
            IsFreshSlice = false;
        }
    }
    private void OmitHitAddNumber()
    {
        if (IsOver)
        {
            return;
        }
        // Missed targets. EndGame subtracts OmitHit / 3 (integer division) from gold, so 7 misses
        // cost 2.
        OmitHit++;
    }
    private void AllSliceHit()
    {
        AllSliceEffect();
    }
    /// <summary>
    /// Only queues the damage. The bar and health change later, in CutBloodAnimation while the
    /// stick is up or in SetTouchDownBlood on the next press.
    /// </summary>
    private void DropBlood(float blood)
    {
        if (IsOver || CurrentBlood <= 0)
        {
            return;
        }
        TargetCutBlood += blood;

    }
    /// <summary>
    /// Runs once per frame while damage is queued and the stick is up, with two layers: the white
    /// mask BloodMesk and the coloured bar BloodAnimation. The mask shrinks first, toward the width
    /// that health will have after the whole queue. The coloured bar and health follow once the gap
    /// grows past 20% of the queued width, or once the mask has reached its target.
    /// </summary>
    private void CutBloodAnimation()
    {
        IsCutting = true;
        // Queued damage in pixels. For example, MaxBlood 100 and a queue of 20 give 20 / 100 ×
        // 874.8 = 174.96, so each frame moves a bar by 1.7496 pixels.
        float CutValue = TargetCutBlood / MaxBlood * 1080 * 0.81f;//81%
        RectTransform BloodAnimationRect = BloodAnimation.GetComponent<RectTransform>();
        Rect rect = BloodAnimationRect.rect;
        float GetBloodAniWidth = rect.width;
        float GetBloodAniHeight = rect.height;
        RectTransform BloodMeskRect = BloodMesk.GetComponent<RectTransform>();
        float GetBloodMeskWidth = BloodMeskRect.rect.width;
        //到此处没砍完就不让血条显示条恢复??;
        bool IsCutBloodMesk = false;

        // The mask is still wider than the post-damage width, so it keeps shrinking.
        if (GetBloodMeskWidth > (CurrentBlood - TargetCutBlood) / MaxBlood * 1080 * 0.81f)
        {
            if (GetBloodAniWidth - GetBloodMeskWidth > CutValue * 0.2)
            {
                IsCutBloodMesk = true;
            }
            GetBloodMeskWidth -= CutValue / 100;
            BloodMeskRect.sizeDelta = new Vector2(GetBloodMeskWidth, GetBloodAniHeight);
        }
        else
        {
            IsCutBloodMesk = true;
        }
        if (IsCutBloodMesk)
        {
            GetBloodAniWidth -= CutValue / 100;
            BloodAnimationRect.sizeDelta = new Vector2(GetBloodAniWidth, GetBloodAniHeight);
            BloodColor.color = new Color(1, 1, 1, 1 - GetBloodAniWidth / 874.8f);
            // The queue loses 1% and health loses 1% of the already reduced queue. For example, a
            // queue of 20 becomes 19.8 and health drops by 0.198. The queue shrinks geometrically,
            // so the branch below, once the bars meet, is what empties it.
            TargetCutBlood -= TargetCutBlood / 100;
            CurrentBlood -= TargetCutBlood / 100;
            // Once the coloured bar has come down to the white mask, the rest of the queue is taken.
            if (GetBloodAniWidth <= GetBloodMeskWidth)
            {
                CurrentBlood -= TargetCutBlood;
                TargetCutBlood = 0;
            }
            // Dying here ends the game only outside the tutorial. IsOver is cleared first so
            // GameOver's guard lets it through, and since the queue is already zero it finishes at
            // once.
            if (CurrentBlood <= 0)
            {
                Debug.Log("没血了");
                TargetCutBlood = 0.0f;
                if (!IsFresh)
                {
                    IsOver = false;
                    GameOver();
                }
            }
            else if (TargetCutBlood <= 0)
            {
                // A game over that waited for the queue is finished now.
                if (IsOver)
                {
                    IsOver = false;
                    GameOver();
                }
            }
        }
    }
    #endregion
    #region 状态转化
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // The tutorial can start only in Test or Production mode and only when the saved "Fresh"
        // flag is unset. Developing mode always skips it.
        switch (MainManager.mShareMode)
        {
            case EnvironmentMode.Test:
            case EnvironmentMode.Production:
                {
                    if (!GameDataManager.GetBool("Fresh"))
                    {
                        IsFresh = true;
                        FreshNumber = 0;
                        SetFreshHitText(FreshNumber);
                    }
                }
                break;
            case EnvironmentMode.Developing:
                break;
        }

        IsOver = false;
        AudioManager.Instance.PlayMusic("AttackBG", true);
        // The order matters: ControllInit finds Slicer before EffectsInit, because InitSlicePos
        // reads Slicer's position.
        TimeInit();
        ControllInit();
        EffectsInit();
        AddEvent();
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    private void StartGame()
    {
        // Spawn origins are looked up by scene object name on every start, so they are found again
        // after a scene load.
        switch (DataBase.CurrentMode)
        {
            case GameMode.Normal:
                OriginPos = GameObject.Find("MoveWood").transform;
                break;
            case GameMode.Endless:
                OriginPos = GameObject.Find("Center").transform;
                break;
        }
        StartCoroutine(ResetTimeUI());//招式释放完毕
    }
    /// <summary>
    /// 结束游戏
    /// </summary>
    private void GameOver()
    {
        // IsOver is set before the pending-damage check, so later hits, misses and effects stop at
        // once. Damage still queued is taken first: TimeUpdate keeps draining it, and
        // CutBloodAnimation calls GameOver again once the queue is empty.
        if (IsOver)
        {
            return;
        }
        IsOver = true;
        if (TargetCutBlood > 0)
        {
            return;
        }
        Debug.Log("游戏结束了");
        //轮询时间 清空目标物体发射刚体，取消动画正在进行
        CurrentAttackTime = 0;
        IsTouchDown = false;
        IsCutBoold = true;
        // Health left over means this was a level clear, which happens when ResetTimeUI sees that
        // enough targets have spawned. No health means a loss.
        if (CurrentBlood > 0)
        {
            WinGame();
            return;
        }//输了
        LoseGame();
    }
    private void LoseGame()
    {
        Debug.Log("输了");
        RemoveMoveTarget();
        // Resurgence can resume the round from this state.
        GUIManager.LoadPanel("OverHitPlane", UILayer.Top);
    }
    private void WinGame()
    {
        // Moving to level 1 loads scene 4 and moving to level 2 loads scene 2, each with Mesk
        // showing the level title. After the last level, EndGame runs instead.
        if (NormalLevel + 1 < MaxNoramlLevel)
        {
            NormalLevel++;
            Debug.Log("切换下一关" + NormalLevel);
            CreateObjectNumber = 0;
            SetCreateNumberText();
            //动画切视角
            switch (NormalLevel)
            {
                case 1:
                    StartCoroutine(LoadOtherSence(4));
                    Mesk.GetComponentInChildren<Text>().text = "第二关";
                    break;
                case 2:
                    StartCoroutine(LoadOtherSence(2));
                    Mesk.GetComponentInChildren<Text>().text = "第三关";
                    break;
            }
            Mesk.SetActive(true);
            return;
        }//赢了 下一关为空
        Debug.Log("赢了");
        EndGame();
    }

    IEnumerator LoadOtherSence(int senceIndex)
    {
        // With activation held back, the load pauses at 0.9 progress. The loop counts frame time
        // until then, and the wait makes the level title show for at least about 2 seconds. For
        // example, a load taking 0.5 s waits 1.5 s more.
        AsyncOperation async = SceneManager.LoadSceneAsync(senceIndex);
        async.allowSceneActivation = false;
        float LoadTime = 0;
        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
            LoadTime += Time.deltaTime;
        }
        float LeftTime = 2 - LoadTime;
        yield return new WaitForSeconds(LeftTime);
        Mesk.SetActive(false);
        async.allowSceneActivation = true;
        // After activation, Slicer is found again, IsOver is cleared and StartGame spawns the
        // level's first target.
        ControllInit();
        IsOver = false;
        StartGame();
    }

    #region 游戏失败订阅相关
    /// <summary>
    /// Settles rewards. With a positive score, gold is Score + MaxDoubleSlice − 2 × FaultHit −
    /// OmitHit / 3, but at least 4. For example, 20 + 3 − 4 − 2 = 17, while a result of 1 becomes
    /// 4. A score of zero gives zero gold. The best score, and outside Endless mode the rank, is
    /// updated only when the best score is beaten.
    /// </summary>
    public void EndGame()
    {
        int CacheGold = GameDataManager.GetInt("Gold");
        int CacheScore = GameDataManager.GetInt("Score");
        int CurrentGold = 0;

        if (CurrentScore > 0)
        {
            CurrentGold = CurrentScore + MaxDoubleSlice - FaultHit * 2 - (OmitHit / 3);
            if (CurrentGold < 4)
            {
                CurrentGold = 4;
            }
        }
        CacheGold += CurrentGold;
        if (CacheScore < CurrentScore)
        {
            CacheScore = CurrentScore;
            GameDataManager.SetInt("Score", CacheScore);
            if (DataBase.CurrentMode != GameMode.Endless)
            {
                int CurrentGrand = GameDataManager.GetInt("Grand");
                if (CurrentGrand < DataBase.GrandsNumber.Length)
                {
                    bool IsCheck = true;
                    bool IsLevelUp = false;
                    // The rank rises one step for every threshold the best score strictly exceeds.
                    // Equal to the threshold does not count. It stops at the top rank.
                    while (IsCheck && CurrentGrand < DataBase.GrandsNumber.Length)
                    {
                        // Example: thresholds {10, 30, 60}, rank 0 and best score 35. 35 > 10
                        // gives rank 1, 35 > 30 gives rank 2, and 35 is not above 60, so the loop
                        // stops at rank 2 and the level-up panel loads.
                        int TargetGrand = DataBase.GrandsNumber[CurrentGrand];
                        if (CacheScore > TargetGrand)
                        {
                            CurrentGrand++;
                            IsLevelUp = true;
                        }
                        else
                        {
                            IsCheck = false;
                        }
                    }
                    if (IsLevelUp)
                    {
                        GameDataManager.SetInt("Grand", CurrentGrand);
                        GUIManager.LoadPanel("LevelUpPlane", UILayer.Top);
                    }
                }
            }
        }
        // The round's stats are saved under fixed keys before the end panel loads.
        GameDataManager.SetInt("Gold", CacheGold);
        GameDataManager.SetInt("CurrentGold", CurrentGold);
        GameDataManager.SetInt("CurrentScore", CurrentScore);
        GameDataManager.SetInt("MaxCut", MaxDoubleSlice);
        GameDataManager.SetInt("MaxDoubleHit", MaxDoubleHit);
        GameDataManager.SetInt("ShortCut", ShortCut);
        GameDataManager.SetInt("OmitHit", OmitHit);
        GameDataManager.SetInt("FaultHit", FaultHit);
        GUIManager.LoadPanel("EndPlane", UILayer.Common);
    }
    #endregion
    #endregion
    #region 时间
    /// <summary>
    /// 初始化时间
    /// </summary>
    private void TimeInit()
    {
        // Resets the level, the countdown, health and both bar layers. Endless mode also hides the
        // spawn counter and the TimeLine, which it never updates.
        NormalLevel = 0;
        CurrentAttackTime = 0;
        //玩家血量初始化
        CurrentBlood = MaxBlood;
        RectTransform BloodAnimationRect = BloodAnimation.GetComponent<RectTransform>();
        RectTransform BloodMeskRect = BloodMesk.GetComponent<RectTransform>();
        Vector2 fullSize = new Vector2(874.8f, BloodAnimation.GetComponent<RectTransform>().rect.height);
        BloodMeskRect.sizeDelta = fullSize;
        BloodAnimationRect.sizeDelta = fullSize;
        BloodColor.color = new Color(255, 255, 255, 0);

        Mesk.SetActive(false);
        switch (DataBase.CurrentMode)
        {
            case GameMode.Normal:
                CreateNumberText.text = "0/" + NeedCreateObjectNumber;
                break;
            case GameMode.Endless:
                CreateNumberText.gameObject.SetActive(false);
                TimeLine.gameObject.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// 时间轮训
    /// </summary>
    private void TimeUpdate()
    {
        //test 测试用
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Pressing Space forces the spawn count to 24, so the next ResetTimeUI outside a swing
            // ends the level whenever NeedCreateObjectNumber is 24 or less.
            CreateObjectNumber = 24;
        }
        // After a game over only damage that is still queued is taken.
        if (IsOver && TargetCutBlood <= 0)
        {
            return;
        }
        // This slowed time drives the countdown, the shrinking UI and the target's movement. The
        // bar drains below use unscaled Time.deltaTime, so holding the stick costs health in real
        // time.
        float deltaTime = Time.deltaTime;
        if (IsTouchDown)
        {
            deltaTime /= RetardMultiple;
            if (IsCutMesk)
            {
                RectTransform BloodMeskRect = BloodMesk.GetComponent<RectTransform>();
                Rect rect = BloodMeskRect.rect;
                rect.width -= (874.8f / CutBloodMeskSpeed) * Time.deltaTime;
                BloodMeskRect.sizeDelta = new Vector2(rect.width, rect.height);
                if (rect.width <= 0)
                {
                    IsCutMesk = false;
                }
            }
            else
            {
                //血条完成 码开始削减
                RectTransform BloodAnimationRect = BloodAnimation.GetComponent<RectTransform>();
                Rect rect = BloodAnimationRect.rect;
                if (IsCutBoold)
                {
                    if (!CutBloodMesk.activeSelf)
                    {
                        CutBloodMesk.SetActive(true);
                    }
                    // The coloured bar loses 874.8 / MaxBlood pixels per second while health loses
                    // 1 per second, so the width follows health. With MaxBlood 10 that is 87.48
                    // pixels per second.
                    rect.width -= (874.8f / MaxBlood) * Time.deltaTime;
                    CurrentBlood -= Time.deltaTime;//扣血
                    BloodColor.color = new Color(1, 1, 1, 1 - rect.width / 874.8f);
                    if (rect.width <= 0)
                    {
                        rect.width = 0;
                        IsCutBoold = false;
                    }
                    BloodAnimationRect.sizeDelta = new Vector2(rect.width, rect.height);
                }
                else
                {
                    // After the bar hits zero it refills. At full width the countdown is zeroed,
                    // which ends this swing's timer: the release starts the next swing.
                    rect.width += (874.8f / MaxBlood) * Time.deltaTime;
                    if (rect.width >= 874.8f)
                    {
                        rect.width = 874.8f;
                        CurrentAttackTime = 0;
                        IsTimeOver = true;
                    }
                    BloodAnimationRect.sizeDelta = new Vector2(rect.width, rect.height);
                }
            }
        }
        else if (TargetCutBlood > 0)
        {
            CutBloodAnimation();
        }
        if (CurrentAttackTime <= 0)
        {
            return;
        }//时间结束
        // While the stick is held with RetardMultiple 2, one second comes off the countdown for
        // every two real seconds.
        timer += deltaTime;
        if (timer >= 1.0f)
        {
            timer = 0;
            CurrentAttackTime--;
            if (CurrentAttackTime == 0)
            {
                // If the stick is still held, the ResetTimeUI below does nothing outside the
                // tutorial. SliceFunction calls it again after the release, because IsTimeOver is
                // now true.
                RemoveMoveTarget();//清除目标物体
                IsTimeOver = true;
                StartCoroutine(ResetTimeUI());
            }
        }
        Vector3 TargetForward = Vector3.zero;
        switch (DataBase.CurrentMode)
        {
            case GameMode.Normal:
                NormalTimeUpdate(deltaTime);
                // Endless targets face OriginPos through LookAt, so moving along their forward
                // axis carries them toward the centre.
                TargetForward = Vector3.right;
                break;
            case GameMode.Endless:
                EndlessTimeUpdate(deltaTime);
                TargetForward = Vector3.forward;
                break;
        }//变化UI
        if (CurrentMoveObject)
        {
            CurrentMoveObject.transform.Translate(TargetForward * MoveSpeed * deltaTime, Space.Self);
        }
    }
    /// <summary>
    /// 每一秒处理
    /// </summary>
    /// <param name="deltaTime"></param>
    private void EndlessTimeUpdate(float deltaTime)
    {
    }
    /// <summary>
    /// 每一秒处理
    /// </summary>
    /// <param name="deltaTime"></param>
    private void NormalTimeUpdate(float deltaTime)
    {
        //切割按钮慢慢变小
        Rect rect = TouchTime.rect;
        rect.height -= (TouchTimeHeight / AttackTime) * deltaTime;
        rect.width -= (TouchTimeWidth / AttackTime) * deltaTime;
        TouchTime.sizeDelta = new Vector2(rect.width, rect.height);

        //时间线慢慢变小
        Rect rect1 = TimeLine.rect;
        // The height matches the value set in ResetTimeUI, 831.6 / 835 × 24 ≈ 23.90.
        TimeLine.sizeDelta = new Vector2(rect1.width - (TimeLineWidth / AttackTime) * deltaTime, 23.902275f);
    }
    /// <summary>
    /// 时间结束后重置状态
    /// </summary>
    IEnumerator ResetTimeUI()
    {
        bool IsBegin = false;
        if (IsFresh)
        {
            if (IsFreshSlice)
            {
                if (!IsShowFreshHit)
                {
                    if (FreshNumber == 2)
                    {
                        FreshSliceNumber++;
                        if (FreshSliceNumber == 3)
                        {
                            FreshNumber++;
                        }
                    }
                    else
                    {
                        FreshNumber++;
                    }
                    switch (FreshNumber)
                    {
                        case 2:
                            if (FreshSliceNumber == 0)
                            {
                                SetFreshHitText(FreshNumber);
                            }
                            else
                            {
                                IsBegin = true;
                            }
                            break;
                        case 3:
                            GameDataManager.SetBool("Fresh", true);
                            GUIManager.LoadPanel("MainPlane", UILayer.Common);
                            break;
                        default:
                            SetFreshHitText(FreshNumber);
                            break;
                    }
                }
            }
            else
            {
                IsBegin = true;
            }
        }
        else if (!IsTouchDown && IsTimeOver)
        {
            ControllMesk.SetActive(true);
            if (CreateObjectNumber >= NeedCreateObjectNumber || CurrentBlood <= 0)
            {
                GameOver();//当前级数足够游戏通关
            }
            else
            {
                IsBegin = true;
            }
        }
        if (IsBegin)
        {
            // The pause before the next target. Outside the tutorial, ControllMesk stays active
            // during it.
            yield return new WaitForSeconds(1.5f);
            IsTimeOver = false;
            // Clearing this means every tutorial step needs a fresh successful cut to count.
            IsFreshSlice = false;
            CurrentAttackTime = AttackTime;
            timer = 0;
            if (DataBase.CurrentMode == GameMode.Normal)
            {
                // The TouchTime marker is reset to 90% of the knob's size, and the TimeLine to its
                // full width, before NormalTimeUI starts shrinking them again.
                Rect knobRect = joystick.transform.GetChild(0).GetComponent<RectTransform>().rect;
                TouchTimeWidth = knobRect.width * 0.9f;
                TouchTimeHeight = knobRect.height * 0.9f;
                TouchTime.sizeDelta = new Vector2(TouchTimeWidth, TouchTimeHeight);
                //时间线也改变
                TimeLineWidth = 831.6f;
                TimeLine.sizeDelta = new Vector2(TimeLineWidth, TimeLineWidth / 835 * 24);
            }
            IsCutMesk = true;
            // Removes any remaining target before spawning the new one.
            ChangeMoveTarget();//改变移动物体
            ControllMesk.SetActive(false);
        }
    }
    #endregion
    #region UI设置
    private void SetScoreText()
    {
        ScoreText.text = CurrentScore.ToString();
    }
    private void SetCreateNumberText()
    {
        CreateNumberText.text = CreateObjectNumber + "/" + NeedCreateObjectNumber;
    }
    #endregion
    #region 控制
    /// <summary>
    /// 初始化切割物体位置，获取物体
    /// </summary>
    private void ControllInit()
    {
        // Looked up by object name and child index, so the scene has to keep the slicer as the
        // first child of "Main Camera".
        Slicer = GameObject.Find("Main Camera").transform.GetChild(0);
        Slicer.gameObject.SetActive(false);
        ColorMesk.SetActive(false);
    }
    /// <summary>
    /// 触碰按下
    /// </summary>
    public void TouchDown()
    {
        // Pressing hides every running effect, turns on the slicer and the camera filter, and
        // freezes the target's children so they hang still while the player aims.
        EffectPause();
        IsTouchDown = true;
        try
        {
            Slicer.gameObject.SetActive(true);
        }
        catch
        {
            Slicer = GameObject.Find("Main Camera").transform.GetChild(0);
            Slicer.gameObject.SetActive(true);
        }
        Slicer.parent.GetComponent<CameraFilterPack_Colors_Adjust_PreFilters>().enabled = true;
        MoveObjectSetRig(false);
        SetTouchDownBlood();//设置血条
    }
    /// <summary>
    /// Applies all queued damage on a press. For example, MaxBlood 100, CurrentBlood 80 and a queue
    /// of 20 set both bars to 60 / 100 × 874.8 = 524.88 and leave health at 60.
    /// </summary>
    private void SetTouchDownBlood()
    {
        if (TargetCutBlood > 0)
        {
            float LeftWidth = (CurrentBlood - TargetCutBlood) / MaxBlood * 1080 * 0.81f;
            BloodMesk.GetComponent<RectTransform>().sizeDelta = new Vector2(LeftWidth, BloodAnimation.GetComponent<RectTransform>().rect.height);
            // The queued damage is taken now, and the coloured bar shows it.
            BloodAnimation.GetComponent<RectTransform>().sizeDelta = BloodMesk.GetComponent<RectTransform>().sizeDelta;
            CurrentBlood -= TargetCutBlood;
            TargetCutBlood = 0;
            Debug.Log("重置按下血量");
        }
    }
    /// <summary>
    /// 触碰抬起
    /// </summary>
    public void TouchUp()
    {
        Debug.Log("抬起了");
        // The filter is turned off even after game over, but nothing else is done in that case.
        CameraFilterPack_Colors_Adjust_PreFilters Filter = Slicer.parent.GetComponent<CameraFilterPack_Colors_Adjust_PreFilters>();
        if (Filter.enabled)
        {
            Filter.enabled = false;
        }
        if (IsOver)
        {
            return;
        }
        TouchUpInit();
        TouchUpEffect();
        //切割功能
        StartCoroutine(SliceFunction());
    }
    /// <summary>
    /// 触碰抬起 初始化
    /// </summary>
    private void TouchUpInit()
    {
        Debug.Log("抬起时需要减少的血量" + TargetCutBlood);
        if (TargetCutBlood > 0)
        {
            // The damage stays queued, and CutBloodAnimation takes it now that the stick is up.
        }
        else
        {
            // With nothing queued, the mask, which shrank during the hold, snaps back to the
            // coloured bar's width.
            BloodMesk.GetComponent<RectTransform>().sizeDelta = new Vector2(BloodAnimation.GetComponent<RectTransform>().rect.width, BloodAnimation.GetComponent<RectTransform>().rect.height);
        }
        CutBloodMesk.SetActive(false);

        IsTouchDown = false;
        // Sets up the next press to start again with the mask phase.
        IsCutMesk = true;
        IsCutBoold = true;
    }
    private void TouchUpEffect()
    {
        AudioManager.Instance.PlaySound("Slice");
        try
        {
            Slicer.gameObject.SetActive(false);
        }
        catch
        {
            Slicer = GameObject.Find("Main Camera").transform.GetChild(0);
            Slicer.gameObject.SetActive(false);
        }
        SliceEffect();
    }
    /// <summary>
    /// Sets gravity on each direct child of the target, adding a Rigidbody where one is missing, so
    /// after the first call every direct child has one, including sliced halves.
    /// </summary>
    private void MoveObjectSetRig(bool use)
    {
        if (CurrentMoveObject)
        {
            for (int i = 0; i < CurrentMoveObject.transform.childCount; i++)
            {
                Rigidbody childRb = CurrentMoveObject.transform.GetChild(i).GetComponent<Rigidbody>();
                if (childRb)
                {
                    childRb.useGravity = use;
                }
                else
                {
                    childRb = CurrentMoveObject.transform.GetChild(i).gameObject.AddComponent<Rigidbody>();
                    childRb.useGravity = use;
                }
            }
        }
    }
    /// <summary>
    /// 摇杆被拖动时调用
    /// </summary>
    /// <param name="movePosition"></param>
    public void OnJoysticMove(Vector2 movePosition)
    {
        Vector2 OriginTouchPos = joystick.transform.position;
        Vector2 CurrentTouchPos = joystick.transform.GetChild(0).transform.position;
        float x = Mathf.Abs(CurrentTouchPos.x - OriginTouchPos.x);
        float y = Mathf.Abs(CurrentTouchPos.y - OriginTouchPos.y);
        float Tanvalue = x / y;
        // This equals 90·y / (x + y), which is exact at 0, 45 and 90 degrees. For example, x = y
        // gives 45, and x = 1, y = 2 gives 60.
        float CutValue = 90.0f / (1 + Tanvalue);
        float angle = 90;
        if (CurrentTouchPos.x > OriginTouchPos.x)
        {
            if (CurrentTouchPos.y > OriginTouchPos.y)
            {
                angle = CutValue;
            }
            else
            {
                angle += 270 - CutValue;
            }
        }
        else if (CurrentTouchPos.x == OriginTouchPos.x)
        {
            if (CurrentTouchPos.y > OriginTouchPos.y)
            {
                angle += 0;
            }
            else
            {
                angle += 180;
            }
        }
        else
        {
            if (CurrentTouchPos.y > OriginTouchPos.y)
            {
                angle += 90 - CutValue;
            }
            else
            {
                angle += 90 + CutValue;
            }
        }
        this.Slicer.eulerAngles = new Vector3(0, 0, angle);
    }
    #region 触碰按下执行
    /// <summary>
    /// 切割功能
    /// </summary>
    /// <returns></returns>
    IEnumerator SliceFunction()
    {
        ControllMesk.SetActive(true);
        // A box 20 × 0.034 × 20 units, aligned with the slicer and limited to the "BeSlicer"
        // layer, finds what the swing crosses.
        Collider[] colliders = Physics.OverlapBox(
           Slicer.transform.position,
           new Vector3(10, 0.017f, 10),
           Slicer.transform.rotation,
           LayerMask.GetMask("BeSlicer"));
        if (colliders.Length > 0)
        {
            string MusicName = "Cut" + Random.Range(0, 2);
            AudioManager.Instance.PlaySound(MusicName);
            if (!IsFresh)
            {
                // One point per collider crossed. Three objects in one swing add 3 and set
                // DoubleSlice to 3, which is enough for the double-slice label, since that needs
                // more than two.
                CurrentScore += colliders.Length;
                SetScoreText();
            }
            else
            {
                IsFreshSlice = true;
            }

            //切割正确
            DoubleHit++;
            DoubleSlice = colliders.Length;
            DoubleHitEffect();
            DoubleSliceEffect();
            if (DoubleHit > MaxDoubleHit)
            {
                MaxDoubleHit = DoubleHit;
            }
            if (DoubleSlice > MaxDoubleSlice)
            {
                MaxDoubleSlice = DoubleSlice;
            }
            yield return new WaitForSeconds(0.01f);
            foreach (var collider in colliders)
            {
                BeSlicer beSlicer = null;
                SlicedHull hull = null;
                try
                {
                    beSlicer = collider.gameObject.GetComponent<BeSlicer>();
                    // The cut plane passes through the slicer's position, with the slicer's up
                    // axis as its normal. If slicing throws, the error is logged, hull stays null
                    // and that object is left whole.
                    hull = collider.gameObject.Slice(Slicer.transform.position, Slicer.transform.up, null);
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning(e);
                }
                if (hull != null)
                {
                    yield return new WaitForSeconds(0.01f);
                    // Destroy only takes effect at the end of the frame, so collider.gameObject
                    // can still be used to build the two halves below.
                    Destroy(collider.gameObject);
                    var lowerHull = hull.CreateLowerHull(collider.gameObject, beSlicer.DownM);
                    var upperHull = hull.CreateUpperHull(collider.gameObject, beSlicer.UpM);

                    GameObject[] Halves = { lowerHull, upperHull };
                    foreach (GameObject half in Halves)
                    {
                        half.transform.SetParent(CurrentMoveObject.transform);
                        // Level 0 gives each half a convex MeshCollider, and later levels use a
                        // BoxCollider.
                        if (NormalLevel > 0)
                        {
                            half.AddComponent<BoxCollider>();
                        }
                        else
                        {
                            MeshCollider mc = half.AddComponent<MeshCollider>();
                            mc.convex = true;

                        }
                        half.transform.localPosition = collider.transform.localPosition;
                        Rigidbody halfRb = half.AddComponent<Rigidbody>();
                        halfRb.useGravity = false;
                        // The halves start without gravity and get only the outward push.
                        // MoveObjectSetRig(true) at the end turns gravity on so they fall.
                        halfRb.AddExplosionForce(100, half.transform.position, 20);
                    }
                }
            }
        }
        else
        {
            string MusicName = "ShortCut" + Random.Range(0, 2);
            AudioManager.Instance.PlaySound(MusicName);
            ShortCut++;
            DoubleHit = 0;
            CloseDoubleHit();
            SpicalHitEffect(SpicalHitType.ShortCut);
            ColorMesk.SetActive(false);
            IsFreshSlice = false;
            // An empty swing queues a fifth of full health as damage. For example, MaxBlood 100
            // queues 20.
            DropBlood(MaxBlood / 5);
        }
        //恢复重力
        //恢复按钮状态
        ControllMesk.SetActive(false);
        MoveObjectSetRig(true);

        // When the countdown ran out while the stick was held, this starts the next swing.
        if (IsTimeOver)
        {
            StartCoroutine(ResetTimeUI());
        }
    }
    #endregion
    #endregion
    #region 移动物体生成管理
    /// <summary>
    /// 重置移动物体
    /// </summary>
    private void ChangeMoveTarget()
    {
        // The old target is removed even after game over, but a new one is spawned only while the
        // round is running.
        if (CurrentMoveObject)
        {
            RemoveMoveTarget();
        }
        if (IsOver)
        {
            return;
        }
        switch (DataBase.CurrentMode)
        {
            case GameMode.Normal:
                CreateNormalObjec();
                break;
            case GameMode.Endless:
                CreateEndlessObjec();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Picks a random prefab from the tier given by DoubleHit / 10, places it at a random child of
    /// OriginPos and turns it to face OriginPos. At a run of 30 or more no tier matches and nothing
    /// spawns.
    /// </summary>
    private void CreateEndlessObjec()
    {
        GameObject[] CreateObjects = null;
        switch (DoubleHit / 10)
        {
            case 0:
                CreateObjects = EndlessLevel1CreateObject;
                break;
            case 1:
                CreateObjects = EndlessLevel2CreateObject;
                break;
            case 2:
                CreateObjects = EndlessLevel3CreateObject;
                break;
            default:
                Debug.Log("当前关卡错误" + NormalLevel);
                break;
        }
        if (CreateObjects != null)
        {
            int value = Random.Range(0, CreateObjects.Length);
            Debug.Log("生成的位置坐标" + value);
            CurrentMoveObject = Instantiate(CreateObjects[value]);
            //看向圆心
            int GetRandomOriginPos = Random.Range(0, OriginPos.childCount);
            CurrentMoveObject.transform.position = OriginPos.GetChild(GetRandomOriginPos).position;
            CurrentMoveObject.transform.LookAt(OriginPos.position);
        }
    }
    private void CreateNormalObjec()
    {
        GameObject[] CreateObjects = null;
        // Tutorial spawns use FreshObject[FreshNumber] for steps 0 to 2, spawn nothing at later
        // steps, and are not added to the spawn count.
        if (IsFresh)
        {
            CreateObjects = FreshObject;
            int NumberIndex = -1;
            switch (FreshNumber)
            {
                case 0:
                    NumberIndex = 0;
                    break;
                case 1:
                    NumberIndex = 1;
                    break;
                case 2:
                    NumberIndex = 2;
                    break;
            }
            if (NumberIndex != -1)
            {
                CurrentMoveObject = Instantiate(CreateObjects[NumberIndex]);
                if (!OriginPos)
                {
                    OriginPos = GameObject.Find("MoveWood").transform;
                }
                CurrentMoveObject.transform.position = OriginPos.position;
            }
        }
        else
        {
            switch (NormalLevel)
            {
                case 0:
                    CreateObjects = NormalLevel1CreateObject;
                    break;
                case 1:
                    CreateObjects = NormalLevel2CreateObject;
                    break;
                case 2:
                    CreateObjects = NormalLevel3CreateObject;
                    break;
                default:
                    Debug.Log("当前关卡错误" + NormalLevel);
                    break;
            }
            if (CreateObjects != null)
            {
                int NumberIndex = Random.Range(0, CreateObjects.Length);
                CurrentMoveObject = Instantiate(CreateObjects[NumberIndex]);
                // If the cached origin is missing, for example after a scene change, it is found
                // again by name.
                if (!OriginPos)
                {
                    OriginPos = GameObject.Find("MoveWood").transform;
                }
                CurrentMoveObject.transform.position = OriginPos.position;
                CreateObjectNumber++;
                SetCreateNumberText();
            }
        }
    }
    /// <summary>
    /// The target needs a MoveControll component, which is told to stop before the object is
    /// destroyed along with its sliced halves.
    /// </summary>
    private void RemoveMoveTarget()
    {
        if (!CurrentMoveObject)
        {
            return;
        }
        CurrentMoveObject.GetComponent<MoveControll>().EndMove();
        Destroy(CurrentMoveObject);
    }
    #endregion
    #region 特效
    /// <summary>
    /// 初始化特效
    /// </summary>
    private void EffectsInit()
    {
        // Hides every effect object. Outside the tutorial, the sword animation plays at once and
        // its completion starts the game. In the tutorial, the start waits for FreshHitComplete.
        IsShowEffect = GameDataManager.GetBool("ScreenEffect");
        Boom.SetActive(false);
        SliceImage.SetActive(false);
        AllSlice.SetActive(false);
        Sword.SetActive(false);
        DoubleHitImage.SetActive(false);
        DoubleSliceImage.SetActive(false);
        SpicalHit.SetActive(false);
        CutBloodMesk.SetActive(false);
        InitSlicePos();
        if (!IsFresh)
        {
            SwordMoveEffect();
        }
    }
    private void SetFreshHitText(int Index)
    {
        // The step is stored counting from one, so step 0 is saved as 1, just before the panel
        // loads.
        GameDataManager.SetInt("FreshTextIndex", Index + 1);
        GUIManager.LoadPanel("FreshPlane", UILayer.Top);
        IsShowFreshHit = true;
    }
    private void EffectPause()
    {
        BoomPause();//斩击
        AllSlicePause();//齐斩
        SwordMovePause();
        DoubleHitPause();
        SlicePause();
    }
    private void BoomEffect()
    {
        if (IsOver || !IsShowEffect)//轻斩
        {
            return;
        }
        //设置行格屏幕血光的旋转值为斩击时朝向
        Boom.transform.eulerAngles = new Vector3(0, 0, joystick.transform.eulerAngles.z);
        Boom.SetActive(true);
        CutBloodMesk.SetActive(true);
        Boom.GetComponent<DOTweenAnimation>().DOPlayById("Big");
        Camera.main.GetComponent<DOTweenAnimation>().DOPlay();
    }
    /// <summary>
    /// Also runs on every press through BoomPause. It puts the flash back to half scale and rewinds
    /// the camera tween.
    /// </summary>
    public void CloseBoom()
    {
        Debug.Log("关闭血量闪烁");
        Boom.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        Boom.SetActive(false);
        CutBloodMesk.SetActive(false);
        Camera.main.GetComponent<DOTweenAnimation>().DORewind();
    }
    private void BoomPause()
    {
        CloseBoom();
    }
    private void SliceEffect()
    {//全斩
        Debug.Log("切割");
        if (IsOver || !IsShowEffect)//轻斩
        {
            return;
        }
        SliceImage.SetActive(true);
        // The slice image copies the slicer's rotation, so it lines up with the actual cut.
        SliceImage.transform.rotation = Slicer.transform.rotation;
        SliceImage.GetComponent<DOTweenAnimation>().DOPlayById("Slice");
    }
    //世界->屏幕 ((x-w/2)/屏幕w):(x/1080) = X/ UI widht
    private void InitSlicePos()
    {
        Vector2 designWidthAndHeight = GameObject.Find("UIRoot").GetComponent<RectTransform>().sizeDelta;
        Vector2 ScreenPos = Camera.main.WorldToScreenPoint(Slicer.transform.position);
        Vector2 TouchOffset;
        TouchOffset.x = ScreenPos.x - (Screen.width / 2);
        TouchOffset.y = ScreenPos.y - (Screen.height / 2);
        Vector2 UIPos;//canvas是自适应 以无数的宽
        UIPos.x = (TouchOffset.x / Screen.width) * designWidthAndHeight.x;
        UIPos.y = (TouchOffset.y / Screen.height) * designWidthAndHeight.y;
        SliceImage.GetComponent<RectTransform>().anchoredPosition = UIPos;
    }
    public void CloseSlice()
    {
        SliceImage.transform.localScale = Vector3.one;
        SliceImage.gameObject.SetActive(false);
        ColorMesk.SetActive(false);
    }
    private void SlicePause()
    {
        SliceImage.SetActive(false);
    }
    private void AllSliceEffect()
    {
        if (IsOver || !IsShowEffect)//斩击
        {
            return;
        }
        AllSlice.SetActive(true);
        // Pausing before playing restarts the tween even when one is already running.
        AllSlice.GetComponent<DOTweenAnimation>().DOPause();
        AllSlice.GetComponent<DOTweenAnimation>().DOPlayById("AllSlice");
    }
    public void CloseAllSlice()
    {
        StartCoroutine(WaitCloseAllSlice());
    }
    IEnumerator WaitCloseAllSlice()
    {
        // The all-slice image stays up for 0.8 s before it is hidden and its scale reset.
        yield return new WaitForSeconds(0.8f);
        AllSlice.SetActive(false);
        AllSlice.transform.localScale = Vector3.one;
    }
    private void AllSlicePause()
    {
        AllSlice.SetActive(false);
    }
    /// <summary>
    /// 运剑动画效果
    /// </summary>
    private void SwordMoveEffect()
    {
        Sword.SetActive(true);
        Sword.GetComponent<DOTweenAnimation>().DOPlayById("SwordMove");
    }
    public void SwordMoveComplete()
    {
        StartGame();
    }
    private void SwordMovePause()
    {
        if (Sword.activeSelf)
        {
            Sword.SetActive(false);
        }
    }
    /// <summary>
    /// 双打击效果
    /// </summary>
    private void DoubleHitEffect()
    {
        if (IsOver || !IsShowEffect)
        {
            return;
        }
        // The combo label only shows from the second consecutive hit on. Rewinding before playing
        // restarts its tween on every hit.
        if (DoubleHit > 1)
        {
            if (!DoubleHitImage.activeSelf)
            {
                DoubleHitImage.SetActive(true);
            }
            DoubleHitImage.GetComponentInChildren<Text>().text = DoubleHit + "连击";
            DoubleHitImage.GetComponent<DOTweenAnimation>().DORewind();
            DoubleHitImage.GetComponent<DOTweenAnimation>().DOPlay();
        }
    }
    private void DoubleHitPause()
    {
        DoubleHitImage.GetComponent<DOTweenAnimation>().DOPause();
        DoubleHitImage.transform.localScale = Vector3.one;
    }
    public void DoubleHitComplete()
    {
        DoubleHitImage.GetComponent<DOTweenAnimation>().DORewind();
    }
    private void CloseDoubleHit()
    {
        if (DoubleHitImage.activeSelf)
        {
            DoubleHitImage.SetActive(false);
        }
    }
    /// <summary>
    /// 双切开效果
    /// </summary>
    private void DoubleSliceEffect()
    {
        if (IsOver || !IsShowEffect)
        {
            return;
        }
        // The label only shows when more than two objects are cut in a single swing.
        if (DoubleSlice > 2)
        {
            DoubleSliceImage.GetComponentInChildren<Text>().text = DoubleSlice + "连击破";
            DoubleSliceImage.SetActive(true);
            DoubleSliceImage.GetComponent<DOTweenAnimation>().DOPlay();
        }
    }
    public void DoubleSliceComplete()
    {
        DoubleSliceImage.SetActive(false);
    }
    private void SpicalHitEffect(SpicalHitType hitType)
    {
        // Neither IsShowEffect nor IsOver is checked here, so this label shows even when screen
        // effects are turned off.
        switch (hitType)
        {
            case SpicalHitType.ShortCut:
                SpicalHit.GetComponent<Text>().text = "空砍";
                break;
            case SpicalHitType.FaultHit:
                SpicalHit.GetComponent<Text>().text = "误击";
                break;
            default:
                break;
        }
        SpicalHit.SetActive(true);
        SpicalHit.GetComponent<DOTweenAnimation>().DOPlay();
    }
    public void SpicalHitComplete()
    {
        SpicalHit.SetActive(false);
    }
    #endregion
}
