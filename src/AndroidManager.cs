/*
 * Calls methods on the current Android activity through Unity's Java bridge. Init reads
 * UnityPlayer.currentActivity once and stores it in a static field; each other method calls a Java
 * method on that activity by its string name. While that field is null, void calls do nothing and
 * value calls return false, 0 or a placeholder string. The method names, argument counts and
 * argument types must match the Java activity exactly, or the bridge call fails at runtime.
 */
using UnityEngine;

/// <summary>
/// 备注：统一调用Android端的方法
/// </summary>
public class AndroidManager : MonoBehaviour
{
    /// <summary>
    /// Kept only to reach currentActivity in Init.
    /// </summary>
    private static AndroidJavaClass m_unityPlayer;
    /// <summary>
    /// Null until Init runs; every other method checks it before calling.
    /// </summary>
    private static AndroidJavaObject m_curActivity;

    // 初始化
    public static void Init()
    {
        // UnityPlayer exposes the running activity as the static field currentActivity, which is
        // read once here and reused for every later call.
        m_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_curActivity = m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    // TJ检查广告条是否加载完成
    public static void IsAdReady(string nameAd)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("isAdReady", nameAd);
        }
    }

    // 打开广告
    public static void OpenAd(string nameAd)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openAd", nameAd);
        }
    }

    // 关闭广告
    public static void CloseAd(string nameAd)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("closeAd", nameAd);
        }
    }

    /// <summary>
    /// 使用兑换码
    /// </summary>
    /// <param name="dhm">兑换码</param>
    public static void UseCDKey(string dhm)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("useCDKey", dhm);
        }
    }

    /// <summary>
    /// 获取配置控制-Flag
    /// </summary>
    /// <returns>The gift ctrl flag use.</returns>
    /// <param name="giftId">Gift identifier.</param>
    public static int GetGiftCtrlFlagUse(int giftId)
    {
        if (m_curActivity != null)
        {
            // Call<int> expects the Java method to return an int; the C# int giftId is passed as a
            // Java int.
            return m_curActivity.Call<int>("getGiftCtrlFlagUse", giftId);
        }
		// Fallback used when Init has not run.
		return 0;
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public static void OpenExitGame()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openExitGame");
        }
    }
    /// <summary>
    /// 是否支持退出游戏
    /// </summary>
    public static bool IsSupportExit()
    {
        if (m_curActivity != null)
        {
            return m_curActivity.Call<bool>("isSupportExit");
        }
        // Without a bridge, exit is reported as unsupported.
        return false;
    }
    // 打开活动 
    public static void OpenActivityPage()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openActivity");
        }
    }
    // 打开活动消息 
    public static void OpenActivityNotice()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openActivityNotice");
        }
    }
    // 打开排行榜
    public static void OpenRank()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openRank");
        }
    }
    // 打开用户协议
    public static void OpenUserAgreement()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openUserAgreement");
        }
    }
    // 游戏支付接口（需传递支付商品序号，不需上送金额），用于气泡支付
    public static void OrderPay(int payId)
    {
        if (m_curActivity != null)
        {
            // The three OrderPay overloads all call "orderPay", with one, two or three arguments,
            // so the Java side needs a matching overload for each signature.
            m_curActivity.Call("orderPay", payId);
        }
    }
    // 游戏支付接口（需传递支付商品序号，不需上送金额），用于气泡支付
    public static void OrderPay(int payId ,string userData)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay", payId, userData);
        }
    }
    // 游戏支付接口（需传递支付序列号，价格）
    public static void OrderPay(int payId, int price, string userData)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay", payId, price, userData);
        }
    }
    // 当前是否支持更多游戏按钮
    public static bool IsMoreGameBtn()
    {
        if (m_curActivity != null)
        {
            return m_curActivity.Call<bool>("isMoreGameBtn");
        }
        // Without a bridge, the more-games button is reported as unsupported.
        return false;
    }
    // 打开更多游戏
    public static void OpenMoreGame()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openMoreGame");
        }
    }
    // 统计事件，发送eventId
    public static void TJCustomEvent(string eventId)
    {
        if (m_curActivity != null)
        {
            // The Java method name is matched case-sensitively, so "TJCustomEvent" must keep this
            // exact spelling.
            m_curActivity.Call("TJCustomEvent", eventId);
        }
    }

    // 统计事件(包含事件参数信息），发送eventId和label
    public static void TJCustomEvent(string eventId, string label)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("TJCustomEvent", eventId, label);
        }
    }

    // 手机设备震动
    public static void ShockPhone()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("ShockPhone");
        }
    }

    // icon图标点击
    public static void OnIconClicked(int id)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("OnIconClicked", id);
        }
    }

    // 获取icon图片地址
    public static string GetIconURL(int id)
    {
        // Returned unchanged when Init has not run; SetSprite then passes this text to SyncImage
        // as if it were a URL.
        string iconURL = "the iconURL is null...";
        if (m_curActivity != null)
        {
            iconURL = m_curActivity.Call<string>("GetIconURL", id);
        }
        return iconURL;
    }

    // 获取icon总数量
    public static int GetIconCount()
    {
        // Stays 0 without a bridge, which makes OpenIcons hide both icon rows.
        int num = 0;
        if (m_curActivity != null)
        {
            num = m_curActivity.Call<int>("GetIconCount");
        }
        return num;
    }

    // 退出游戏
    public static void ExitGame()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("exitGame");
        }
    }
}
