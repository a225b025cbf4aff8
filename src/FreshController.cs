/*
 * Shows one tutorial hint chosen by the saved FreshTextIndex and plays its tween; when told the
 * tween finished, it sends FreshComplete and unloads the FreshPlane panel.
 */
using QFramework;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreshController : MonoBehaviour
{
    /// <summary>
    /// 刚进来播放的动画物体
    /// </summary>
    private GameObject AnimationObject;
    /// <summary>
    /// 动画物体的文本信息
    /// </summary>
    private Text AnimationText;


    private void Awake()
    {
        //首先Awake的时候隐藏动画物体
        AnimationObject = transform.GetChild(0).gameObject;
        // The hint text is found under the first child, which stays hidden until a hint is chosen.
        AnimationText = AnimationObject.GetComponentInChildren<Text>();
        AnimationObject.SetActive(false);
        // Only indexes 0 to 3 pick a hint; any other value leaves the object hidden and plays
        // nothing.
        switch (GameDataManager.GetInt("FreshTextIndex"))
        {
            case 0:
                
                SetFreshHitText("击屏幕进入游戏");
                break;
            case 1:
                SetFreshHitText("请使用摇杆来控制斩击方向");
                break;
            case 2:
                SetFreshHitText("快速斩击击破全部西瓜吧");
                break;
            case 3:
                SetFreshHitText("注意不要击中禁物（橙子）");
                break;

        }

    }

    private void SetFreshHitText(string  hitText)
    {
        Debug.Log("新手引导提示初始化");

        AnimationText.text = hitText;
        AnimationObject.SetActive(true);
        // Plays the DOTweenAnimation on the same object, after the text is set so the hint appears
        // with its wording.
        AnimationObject.GetComponent<DOTweenAnimation>().DOPlay();
    }

    /// <summary>
    /// 完成的时候关闭GameObject
    /// </summary>
    public void FreshHitTextComplete()
    {
        Debug.Log("完成了播放");
        EventManager.Send("FreshComplete");
        GUIManager.UnLoadPanel("FreshPlane");
    }
}
