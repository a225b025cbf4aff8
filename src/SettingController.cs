/*
 * Backs the settings panel with a working copy of a language index and three on/off options. Awake
 * reads them from GameDataManager and sets each option's sprite to Right or Cross. ReduceItem and
 * AddItem route an item name to a setter: language steps within the bounds of LanguageTextGroup,
 * and each option is turned off by Reduce and on by Add. CloseSetting(true) saves the copy and
 * applies the music and sound flags to AudioManager; with false, the edits are dropped because
 * only fields changed. Either way it returns to MainPlane.
 */
using UnityEngine;

using UnityEngine.UI;
using QFramework;

public class SettingController : MonoBehaviour
{
    /// <summary>
    /// Two entries, so the valid CurrentLanguage range is 0 to 1.
    /// </summary>
    string[] LanguageTextGroup = new string[2]{ "简体中文" , "English"};
    public Text LanguageText;
    public Image ScreenEffectImage;
    public Image BGMusicImage;
    public Image MusicEffectImage;
    public Sprite Right;
    public Sprite Cross;

    /// <summary>
    /// These fields are working copies; they reach GameDataManager only through CloseSetting(true).
    /// </summary>
    private int CurrentLanguage;
    private bool ScreenEffect;
    private bool BGMusic;
    private bool MusicEffect;
    private void Awake()
    {
        //获取在GameData存储的数据
        GetSettingData();
    }
    //初始化数据
    private void GetSettingData()
    {
        //语言
        CurrentLanguage = GameDataManager.GetInt("Language");
        // The stored "Language" value is used directly as an index into LanguageTextGroup.
        LanguageText.text = LanguageTextGroup[CurrentLanguage];
        print(CurrentLanguage);
        //屏幕效果
        ScreenEffect= GameDataManager.GetBool("ScreenEffect");
        //背景音乐
        BGMusic= GameDataManager.GetBool("BGMusic");
        //音效效果
        MusicEffect= GameDataManager.GetBool("MusicEffect");
        //更新基础数据
        if (ScreenEffect)
        {
            ScreenEffectImage.sprite = Right;
        }
        else//选项为false时
        {
            ScreenEffectImage.sprite = Cross;
        }
        if (BGMusic)
        {
            BGMusicImage.sprite = Right;
        }
        else
        {
            BGMusicImage.sprite = Cross;
        }
        if (MusicEffect)
        {
            MusicEffectImage.sprite = Right;
        }
        else
        {
            MusicEffectImage.sprite = Cross;
        }
    }
    /// <summary>
    /// 关闭设置界面
    /// </summary>
    public void CloseSetting(bool isRight)
    {
        // All four values are saved, but only BGMusic and MusicEffect are applied here through
        // AudioManager; ScreenEffect is only stored.
        if (isRight)//设置有改动
        {
            //保存数据
            GameDataManager.SetInt("Language", CurrentLanguage);
            GameDataManager.SetBool("ScreenEffect", ScreenEffect);
            GameDataManager.SetBool("BGMusic", BGMusic);
            GameDataManager.SetBool("MusicEffect", MusicEffect);
            //修改设置
            if (BGMusic)
            {
                AudioManager.Instance.MusicOn();
            }
            else
            {
                AudioManager.Instance.MusicOff();
            }
            if (MusicEffect)
            {
                AudioManager.Instance.SoundOn();
            }
            else
            {
                AudioManager.Instance.SoundOff();
            }
        }
        // MainPlane is loaded whether or not the changes were kept.
        GUIManager.LoadPanel("MainPlane", UILayer.Common);
    }
    //减和加
    public void ReduceItem(string itemType)
    {
        // Any item name not listed falls through with no effect.
        switch (itemType)
        {
            case "Language":
                SetLanguage("Reduce");
                break;
            case "ScreenEffect":
                SetScreenEffect("Reduce");
                break;
            case "BGMusic":
                SetBGMusic("Reduce");
                break;
            case "MusicEffect":
                SetMusicEffect("Reduce");
                break;
        }
    }
    public void AddItem(string itemType)
    {
        switch (itemType)
        {
            case "Language":
                SetLanguage("Add");
                break;
            case "ScreenEffect":
                SetScreenEffect("Add");
                break;
            case "BGMusic":
                SetBGMusic("Add");
                break;
            case "MusicEffect":
                SetMusicEffect("Add");
                break;
        }
    }

    #region set
    private void SetLanguage(string setType)
    {
        switch (setType)
        {
            case "Reduce":
                // The value is clamped instead of wrapped: Reduce at 0 stays 0, and Add at 1 stays
                // 1 because Length - 1 is 1.
                if (CurrentLanguage > 0)
                {
                    CurrentLanguage--;
                }
                break;
            case "Add":
                if (CurrentLanguage < LanguageTextGroup.Length-1)
                {
                    CurrentLanguage++;
                }
                break;
        }
        // The label is rewritten even when the index did not move.
        LanguageText.text = LanguageTextGroup[CurrentLanguage];
    }
    private void SetScreenEffect(string setType)
    {
        switch (setType)
        {
            case "Reduce":
                // Reduce acts only when the option is on and Add only when it is off, so repeated
                // presses leave the value and sprite unchanged.
                if (ScreenEffect)
                {
                    //关闭屏幕特效
                    ScreenEffectImage.sprite = Cross;
                    ScreenEffect = false;
                }
                break;
            case "Add":
                if (!ScreenEffect)
                {
                    //开启屏幕特效
                    ScreenEffectImage.sprite = Right;
                    ScreenEffect = true;
                }
                break;
        }
    }
    private void SetBGMusic(string setType)
    {
        switch (setType)
        {
            case "Reduce":
                if (BGMusic)
                {
                    //关闭背景音乐
                    BGMusicImage.sprite = Cross;
                    BGMusic = false;
                }
                break;
            case "Add":
                if (!BGMusic)
                {
                    //开启背景音乐
                    BGMusicImage.sprite = Right;
                    BGMusic = true;
                }
                break;
        }
    }
    private void SetMusicEffect(string setType)
    {
        switch (setType)
        {
            case "Reduce":
                if (MusicEffect)
                {
                    //关闭音效
                    MusicEffectImage.sprite = Cross;
                    MusicEffect = false;
                }
                break;
            case "Add":
                if (!MusicEffect)
                {
                    //开启音效
                    MusicEffectImage.sprite = Right;
                    MusicEffect = true;
                }
                break;
        }
    }
    #endregion
}
