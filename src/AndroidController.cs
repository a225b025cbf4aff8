/*
 * Bridges Unity to the current Android activity through one lazily created shared instance,
 * forwarding payment setup and payment requests as Java method calls and logging any exception
 * instead of letting it propagate.
 */
using UnityEngine;

public class AndroidController
{
    private static AndroidController androidController;
    AndroidJavaObject androidJO;
    public static AndroidController Instance
    {
        get
        {
            // Built on first access; later reads reuse it and its cached activity reference.
            if (androidController == null)
            {
                androidController = new AndroidController();
            }
            return androidController;
        }
    }
    public AndroidController()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        androidJO = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    public void AndroidPay(int index, float money, string name)
    {
        try
        {
            Debug.Log("请求支付" + index);
            // The Java side receives index, money and name, in this order, as the arguments of its
            // Pay method.
            androidJO.Call("Pay", index, money, name);
        }
        catch (System.Exception ex)
        {
            Debug.LogError("支付错误" + ex);
        }

    }
    public void AndroidPayInit()
    {
        try
        {
            androidJO.Call("PayInit");
        }
        catch (System.Exception ex)
        {
            Debug.LogError("支付初始化错误" + ex);
        }


    }
}
