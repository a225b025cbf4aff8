/*
 * Drives the end-of-round hint panel. Awake wires its two buttons and picks the video button's
 * icon from the inspector value hitBTType. Next closes OverHitPlane and calls EndGame on the
 * TouchController of the "TouchPlane" object. PlayVideo sends "Resurgence" outside Production; in
 * Production it does so only for Android White with at least 1000 stored gold, shows "金币不足"
 * otherwise, and does nothing for other platforms.
 */
using UnityEngine;

using UnityEngine.UI;

using QFramework;

public class OverHitController : MonoBehaviour
{
    public Text TitleText;
    public Button VideoBT;
    public Button NextBT;
    public HitBTType hitBTType;
    public Sprite VideoImage;
    public Sprite AddImage;
    public enum HitBTType
    {
        Video,
        Add
    }

    private void Awake()
    {
        VideoBT.onClick.AddListener(PlayVideo);
        NextBT.onClick.AddListener(Next);
        // The icon is the Image on the button's first child, so that child must exist and carry an
        // Image component.
        Image icon = VideoBT.transform.GetChild(0).GetComponent<Image>();
        switch (hitBTType)
        {
            case HitBTType.Video:
                icon.sprite = VideoImage;
                break;
            case HitBTType.Add:
                icon.sprite = AddImage;
                break;
        }
    }
    #region AD方法
    private void Next()
    {
        GUIManager.UnLoadPanel("OverHitPlane");
        // GameObject.Find returns only an active object with that exact name, so TouchPlane must
        // still be loaded and active when Next runs.
        GameObject.Find("TouchPlane").GetComponent<TouchController>().EndGame();
    }
    /// <summary>
    /// 播放视频
    /// </summary>
    private void PlayVideo()
    {
        switch (MainManager.mShareMode)
        {
            case EnvironmentMode.Production:
                switch (MainManager.SharePhonePlatform)
                {
                    case PhonePlatfrom.Android:
                        switch (MainManager.SharePackageType)
                        {
                            case PackageType.White:
                                if (GameDataManager.GetInt("Gold") >= 1000)
                                {
                                    EventManager.Send("Resurgence");
                                }
                                else
                                {
                                    TitleText.text = "金币不足";
                                }
                                break;
                        }
                        break;
                    default:
                        break;
                }
                break;
            default:
                EventManager.Send("Resurgence");
                break;
        }
    }
    #endregion
}
