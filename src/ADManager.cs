/*
 * Passes the game's requests for ads, vibration, analytics events, payments, redeem codes and icon
 * data to AndroidManager, and receives "resultId#name" callback strings about ad availability and
 * video results. Awake keeps the first instance alive across scene loads and destroys any later
 * copy, so Instance refers to that surviving component. Start initialises the Android bridge only
 * when running on Android and caches the AudioSource that closeSource switches. For the
 * "level_fail_mfzs" ad, AdCheckCallBack sets AdButtonManager.level_fail and VideoCallBack drives
 * FuhuoUi's revive or skip path. On iPhone the branches are empty, so most wrappers only log or do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 功能：统一处理各个广告条接口
/// </summary>
public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives the object that set it; the first Awake sets it and every later copy
    /// then destroys itself, even after a scene reload.
    /// </summary>
    private static bool isExist = false;
    private static ADManager _instance;
    private AudioSource audio;

    /// <summary>
    /// Callers depend on the component that the first Awake stored here.
    /// </summary>
    public static ADManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ADManager();
            }
            return _instance;
        }
    }
    void Awake()
    {
        Debug.Log("开始执行广告脚本");
        // The first copy to wake up is kept with DontDestroyOnLoad and becomes the instance; a
        // second copy placed in another scene is removed so callbacks reach only one object.
        if (isExist == false)
        {
            DontDestroyOnLoad(this.gameObject);
            isExist = true;
            _instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        // 初始化广告
        if (Application.platform == RuntimePlatform.Android)
        {
            // The AndroidManager calls below have no effect until this runs, because each one
            // first checks the activity that Init caches.
            AndroidManager.Init();
        }
        // closeSource uses this cached component, so it must be present on the same GameObject.
        audio = this.gameObject.GetComponent<AudioSource>();
    }
    /// <summary>
    /// 1 enables the AudioSource and any other value disables it; FuhuoBtn passes 0 before the
    /// video starts and VideoCallBack passes 1 on both outcomes to bring the sound back.
    /// </summary>
    public void closeSource(int num) {
        if (num==1)
        {
            audio.enabled = true;
        }
        else
        {
            audio.enabled = false;
        }
    }
    public void AdCheckCallBack(string param)
    {
        Debug.Log("AdCheckCallBack");
        // Expects "resultId#name", e.g. "1#level_fail_mfzs" gives resultId 1 and name
        // "level_fail_mfzs"; a non-numeric first part makes int.Parse throw, and a string without
        // '#' makes parameters[1] throw.
        string[] parameters = param.Split(new char[] { '#' });
        int resultId = int.Parse(parameters[0]);
        string name = parameters[1];
        if (name == "level_fail_mfzs")
        {
            // Cleared first so that every result other than 1 leaves the flag false, which makes
            // FuhuoUi hide its revive button.
            AdButtonManager.Instance.level_fail = false;
            if (resultId == 1)
            {
                Debug.Log("resultId == 1");
                AdButtonManager.Instance.level_fail = true;
            }
            else
            {
                Debug.Log("resultId == 2");
                AdButtonManager.Instance.level_fail = false;
            }
        }
        else if (name == "home_mfzs")
        {

        }
    }
    /// <summary>
    /// Uses the same "resultId#name" format; for "level_fail_mfzs", 1 revives through
    /// FuhuoUi.syntony and any other value skips through tiaoguo. FindObjectOfType finds only
    /// active objects, so the revive panel must still be active when this arrives.
    /// </summary>
    public void VideoCallBack(string param)
    {
        Debug.Log("VideoCallBack");
        string[] parameters = param.Split(new char[] { '#' });
        int resultId = int.Parse(parameters[0]);
        string name = parameters[1];
        Debug.Log("ADManager:id=" + resultId + "  name=" + name);
        if (name == "level_fail_mfzs")
        {
            if (resultId == 1)
            {
                // 复活
                GameObject.FindObjectOfType<FuhuoUi>().syntony();
                closeSource(1);
            }
            else
            {
                Debug.Log("打开视频失败");
                GameObject.FindObjectOfType<FuhuoUi>().tiaoguo();
                closeSource(1);
            }
        }
        else if (name == "home_mfzs")
        {

        }
    }
    /// <summary>
    /// 打开广告
    /// </summary>
    public void OpenAd(string adName)
    {
        // The revive flow passes "level_fail_mfzs", the name that both callbacks test for.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenAd(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        Debug.Log("ADManager:OpenAd->adName is " + adName);
    }

    /// <summary>
    /// 关闭广告
    /// </summary>
    public void CloseAd(string adName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.CloseAd(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        Debug.Log("ADManager:CloseAd->adName is " + adName);
    }

    /// <summary>
    /// 检查广告条是否加载成功(在AdCheckCallBack接口收到加载成功才可以展示)
    /// </summary>
    public void IsAdReady(string adName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.IsAdReady(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        Debug.Log("ADManager:IsAdReady->adName is " + adName);
    }

    /// <summary>
    /// 手机震动
    /// </summary>
    public void ShockPhone()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.ShockPhone();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// 气泡统计事件
    /// </summary>
    public void TJCustomEvent(string eventId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// 气泡统计事件
    /// </summary>
    public void TJCustomEvent(string eventId, string label)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId, label);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// 游戏支付(只有气泡支付会用到）
    /// </summary>
    /// <param name="payId">道具id</param>
    public void OrderPay(int payId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OrderPay(payId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// 游戏支付(只有气泡支付会用到）
    /// </summary>
    /// <param name="payId">道具id</param>
    /// /// <param name="userData">自定义数据</param>
    public void OrderPay(int payId, string userData)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OrderPay(payId, userData);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
    /// <summary>
    /// 游戏支付(支付宝/微信/qq支付上会上送price）
    /// </summary>
    /// <param name="payId">道具id</param>
    /// /// <param name="userData">自定义数据</param>
    public void OrderPay(int payId, int price, string userData)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OrderPay(payId, price, userData);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
    /// <summary>
    /// 使用兑换码
    /// </summary>
    /// <param name="dhm">兑换码</param>
    public void UseCDKey(string dhm)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.UseCDKey(dhm);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// Returns 0 off Android, and also when the bridge has not been initialised.
    /// </summary>
    public int GetGiftCtrlFlagUse(int giftId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return AndroidManager.GetGiftCtrlFlagUse(giftId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        return 0;
    }
    /// <summary>
    /// 打开活动页面
    /// </summary>
    public void OpenActivityPage()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenActivityPage();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
    /// <summary>
    /// 打开活动消息页面
    /// </summary>
    public void OpenActivityNotice()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenActivityNotice();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
    /// <summary>
    /// 打开排行榜页面
    /// </summary>
    public void OpenRank()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenRank();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
    /// <summary>
    /// 打开用户协议
    /// </summary>
    public void OpenUserAgreement()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenUserAgreement();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitGame()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.ExitGame();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
    /// <summary>
    /// icon图标点击
    /// </summary>
    /// <param name="id"></param>
    public void OnIconClicked(int id)
    {
        // There is no platform check here; AndroidManager's null check turns the call into a no-op
        // when Init has not run.
        AndroidManager.OnIconClicked(id);
    }

    public string GetIconURL(int id)
    {
        return AndroidManager.GetIconURL(id);
    }

    public int GetIconCount()
    {
        // Returns 0 without a bridge, and IconManager then hides both icon rows.
        return AndroidManager.GetIconCount();
    }
}
