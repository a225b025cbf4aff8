/*
 * Shows the end-of-round summary from values stored in GameDataManager and reveals its rows step
 * by step as animations report completion. Awake fills every text and wires the three buttons;
 * each DoAnimationComplete call advances a counter that decides which row or button appears next.
 * The buttons either add the round's gold to the total once more, or reload the mode's scene and
 * open the main or touch panel.
 */
using QFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class EndControll : MonoBehaviour
{
    /// <summary>
    /// 最远关卡标签
    /// </summary>
    public Text LevelHitText;

    /// <summary>
    /// 本次得分
    /// </summary>
    public Text CurrentScoreText;

    /// <summary>
    /// 击破信息标签
    /// </summary>
    public Text HitInfoText;
    /// <summary>
    /// 空砍信息
    /// </summary>
    public Text ShortCutText;

    

    /// <summary>
    /// 漏砍信息
    /// </summary>
    public Text OmitHitText;

  
    /// <summary>
    ///误砍信息
    /// </summary>
    public Text FaultHitText;

    /// <summary>
    /// 获得金币信息
    /// </summary>
    public Text GoldInfoText;

    /// <summary>
    /// 视频双倍金币
    /// </summary>
    public Button VideoHitBT;

    /// <summary>
    /// 主界面跳转
    /// </summary>
    public Button MainBackBT;

    /// <summary>
    /// 重来
    /// </summary>
    public Button AgainBT;

    /// <summary>
    /// 计算动画播放是否完成
    /// </summary>
    private int CompleteNumber;

    /// <summary>
    /// 是否进行了双倍金币业务
    /// </summary>
    private bool IsDoubleGold;
    private void Awake()
    {
        Init();

    }
   /// <summary>
   /// 初始化UI
   /// </summary>
    private void Init()
    {

       

        CurrentScoreText.text = "本局得分：" + GameDataManager.GetInt("CurrentScore");
        GoldInfoText.text = "获得金币：" + GameDataManager.GetInt("CurrentGold");

        HitInfoText.text = "最大单词击破：" + GameDataManager.GetInt("MaxCut") + "\n 最大连击数：" + GameDataManager.GetInt("MaxDoubleHit");
        ShortCutText.text = "空砍：" + GameDataManager.GetInt("ShortCut");
        OmitHitText.text = "漏砍：" + GameDataManager.GetInt("OmitHit");
        FaultHitText.text = "误砍：" + GameDataManager.GetInt("FaultHit");


        VideoHitBT.onClick.AddListener(PlayVideoFunc);
        MainBackBT.onClick.AddListener(BackMainFunc);
        AgainBT.onClick.AddListener(AgainGameFunc);

        // The farthest-level row is the only row activated here; the others are activated later in
        // DoAnimationComplete.
        LevelHitText.transform.parent.gameObject.SetActive(true);

        // Hides the video button's second child (index 1) before the button can be shown.
        VideoHitBT.transform.GetChild(1).gameObject.SetActive(false);



    }
    /// <summary>
    /// 动画播放完成
    /// </summary>
    public void DoAnimationComplete()
    {
         // Reveal order depends only on how many times this has been called: calls 1, 2, 3, 6 and
         // 7 reveal something, 4, 5 and 8 do nothing, and any call past 8 falls through the switch
         // with no effect.
         CompleteNumber++;
        switch (CompleteNumber)
        {
            case 1://本次得分结束之后启用
                CurrentScoreText.transform.parent.gameObject.SetActive(true);
                break;
            case 2://击破信息
                HitInfoText.transform.parent.gameObject.SetActive(true);
                break;
            case 3://空砍,漏砍，误砍
                ShortCutText.transform.parent.gameObject.SetActive(true);
                OmitHitText.transform.parent.gameObject.SetActive(true);
                FaultHitText.transform.parent.gameObject.SetActive(true);
                break;
            case 6:
                GoldInfoText.transform.parent.gameObject.SetActive(true);
               
                break;
            case 7:
               
                //双倍金币按钮
                if (MainManager.SharePhonePlatform== PhonePlatfrom.Android)
                {
                    switch (MainManager.SharePackageType)
                    {
                        case PackageType.Normal:
                            VideoHitBT.gameObject.SetActive(true);
                            break;
                        case PackageType.White:
                            //设置重新开始的按钮和主界面返回按钮的位置
                            MainBackBT.transform.parent.position = VideoHitBT.transform.position;

                            MainBackBT.gameObject.SetActive(true);
                            AgainBT.gameObject.SetActive(true);
                            break;
                        default:
                            break;
                    }
                }
                break;
            case 4:
            case 5:
            case 8:
                break;

        }
    }

    /// <summary>
    /// 广告相关
    /// </summary>
    private void PlayVideoFunc()
    {
        // Stops repeated clicks from adding the gold twice.
        if (IsDoubleGold)
           return;
        // Outside Production mode the bonus is granted directly; in Production a click does
        // nothing here.
        if (MainManager.mShareMode != EnvironmentMode.Production)
        {
            SetDoubleGold();
        }
       
    }
    /// <summary>
    /// 设置双倍金币
    /// </summary>
    private void SetDoubleGold()
    {
        IsDoubleGold = true;
        int gold= GameDataManager.GetInt("Gold");
        int currentGold = GameDataManager.GetInt("CurrentGold");
        // The round's gold is added to the saved total, e.g. Gold 500 with CurrentGold 120 stores
        // 620.
        gold += currentGold;
        GameDataManager.SetInt("Gold", gold);
    }

    /// <summary>
    /// 返回主界面
    /// </summary>
    private void BackMainFunc()
    {
        // The scene is loaded only if it is not already active: scene 01 for Normal, 001 for
        // Endless; any other mode skips the scene step.
        switch (DataBase.CurrentMode)
        {
            case GameMode.Normal:
                if (SceneManager.GetActiveScene().name != "01")
                {
                    SceneManager.LoadScene("01");
                }
                break;
            case GameMode.Endless:
                if (SceneManager.GetActiveScene().name != "001")
                {
                    SceneManager.LoadScene("001");
                }
                break;

        }
        // The panel load runs for every mode, after any LoadScene call is issued.
        GUIManager.LoadPanel("MainPlane", UILayer.Common);
    }
    /// <summary>
    /// 开始一局新的游戏
    /// </summary>
    private void AgainGameFunc()
    {
        switch (DataBase.CurrentMode)
        {
            case GameMode.Normal:
                if (SceneManager.GetActiveScene().name != "01")
                {
                    SceneManager.LoadScene("01");
                }
                break;
            case GameMode.Endless:
                if (SceneManager.GetActiveScene().name != "001")
                {
                    SceneManager.LoadScene("001");
                }
                break;

        }
        // Same scene choice as BackMainFunc, but opens TouchPlane instead of MainPlane to start a
        // new round.
        GUIManager.LoadPanel("TouchPlane", UILayer.Common);
    }

}
