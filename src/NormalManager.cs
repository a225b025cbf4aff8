/*
 * Starts the game once for each launch mode: sets a 1080 by 1920 resolution, writes first-run
 * defaults, applies the saved sound switches, opens MainPlane and keeps this object across scene
 * loads. It also grants gold for a payment id.
 */
using QFramework;
using UnityEngine;

public class NormalManager: MainManager
{
    protected override void LaunchInDevelopingMode()
    {
        // DataBase.Login makes this setup run only once; later calls do nothing.
        if (!DataBase.Login)
        {
            DataBase.Login = true;
            GUIManager.SetResolution(1080, 1920, 0f);

            // FristTime is false only before the first launch, so these defaults, all sound on and
            // language 0, are written once and never overwrite later choices.
            if (!GameDataManager.GetBool("FristTime"))
            {
                GameDataManager.SetBool("FristTime", true);
                GameDataManager.SetBool("ScreenEffect", true);
                GameDataManager.SetBool("BGMusic", true);
                GameDataManager.SetBool("MusicEffect", true);
                GameDataManager.SetInt("Language", 0);
            }
            // Here the sound switches are applied before MainPlane loads; the other two modes load
            // the panel first.
            SetMusic();
            GUIManager.LoadPanel("MainPlane", UILayer.Common);
            DontDestroyOnLoad(this.gameObject);
        }

    }
    protected override void LaunchInTestMode()
    {
        if (DataBase.Login)
        {
            return;
        }
        DataBase.Login = true;
        GUIManager.SetResolution(1080, 1920, 0f);
        if (!GameDataManager.GetBool("FristTime"))
        {
            GameDataManager.SetBool("FristTime", true);
            GameDataManager.SetBool("ScreenEffect", true);
            GameDataManager.SetBool("BGMusic", true);
            GameDataManager.SetBool("MusicEffect", true);
            GameDataManager.SetInt("Language", 0);
        }

        GUIManager.LoadPanel("MainPlane", UILayer.Common);
        SetMusic();
        DontDestroyOnLoad(this.gameObject);
    }

    protected override void LaunchInProductionMode()
    {
        if (DataBase.Login)
        {
            return;
        }
        DataBase.Login = true;
        GUIManager.SetResolution(1080, 1920, 0f);
        if (!GameDataManager.GetBool("FristTime"))
        {
            GameDataManager.SetBool("FristTime", true);
            GameDataManager.SetBool("ScreenEffect", true);
            GameDataManager.SetBool("BGMusic", true);
            GameDataManager.SetBool("MusicEffect", true);
            GameDataManager.SetInt("Language", 0);
        }


     
        GUIManager.LoadPanel("MainPlane", UILayer.Common);
        SetMusic();
        DontDestroyOnLoad(this.gameObject);
    }
    private void SetMusic()
    {
        // Only turns sound off; settings that are on leave AudioManager as it is.
        if (!GameDataManager.GetBool("MusicEffect"))
        {
            AudioManager.Instance.SoundOff();
        }
        if (!GameDataManager.GetBool("BGMusic"))
        {
            AudioManager.Instance.MusicOff();
        }
    }
    public void AndroidPay(string  id)
    {
        // id must be numeric; int.Parse throws on any other text.
        int i = int.Parse(id);

        // Only id 0 has an effect: it adds 3000 gold, e.g. 200 becomes 3200, then sends AddGold.
        if (i==0)
        {
            int gold= GameDataManager.GetInt("Gold");
            gold += 3000;
            GameDataManager.SetInt("Gold", gold);
            EventManager.Send("AddGold");
        }
    }
}
