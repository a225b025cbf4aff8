/*
 * Displays the saved grade's title from DataBase.Grands and lights as many stars as the grade
 * number; CloseLevelUp unloads the LevelUpPlane panel.
 */
using UnityEngine;
using QFramework;
using UnityEngine.UI;

public class LevelUpController : MonoBehaviour 
{
    /// <summary>
    /// 描述等级文本
    /// </summary>
    public Text UpGrandText;

    /// <summary>
    /// 星星组
    /// </summary>
    public GameObject StarGroup;
    private void Awake()
    {
      int grandNumber=  GameDataManager.GetInt("Grand");
        UpGrandText.text = DataBase.Grands[grandNumber];
   
        //星星的拥有数量和等级是一样的（第一级只有一个星星）
        for (int i = 0; i < StarGroup.transform.childCount; i++)
        {
            // grandNumber counts down, e.g. Grand 2 activates the first two stars and hides the
            // rest; Grand 0 hides them all.
            if (grandNumber>0)
            {
                grandNumber--;
                StarGroup.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                StarGroup.transform.GetChild(i).gameObject.SetActive(false);
            }
          
        }
    }


    /// <summary>
    /// 关闭升级界面
    /// </summary>
    public void CloseLevelUp()
    {
        GUIManager.UnLoadPanel("LevelUpPlane");
    }
}
