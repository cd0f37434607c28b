// A plain stand-in for the game's Android activity and its ad, statistics, payment and promotion SDKs, which
// can't run here. AndroidJavaObject.Call reaches its methods by their Java names; each call is printed and kept
// in Calls. Ads answer through UnitySendMessage; payments and redeem codes are only recorded: it answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameActivity
{
    // The phone's state, set by the host or a test.
    public static bool AdLoaded = true;
    public static bool VideoWatched = true;
    public static List<string> IconURLs = new List<string>();
    public static Dictionary<int, int> GiftFlags = new Dictionary<int, int>();
    public static bool SupportExit = false;
    public static bool MoreGameBtn = false;
    public static List<string> Calls = new List<string>();

    private static void Record(string method, params object[] args)
    {
        string call = method + "(" + string.Join(", ", args) + ")";
        Console.WriteLine("GameActivity: " + call);
        Calls.Add(call);
    }

    public void isAdReady(string name)
    {
        Record("isAdReady", name);
        PlayerLoop.UnitySendMessage("ADManager", "AdCheckCallBack", (AdLoaded ? "1#" : "2#") + name);
    }

    public void openAd(string name)
    {
        Record("openAd", name);
        PlayerLoop.UnitySendMessage("ADManager", "VideoCallBack", (VideoWatched ? "1#" : "2#") + name);
    }

    public void closeAd(string name)
    {
        Record("closeAd", name);
    }

    public int GetIconCount()
    {
        Record("GetIconCount");
        return IconURLs.Count;
    }

    public string GetIconURL(int id)
    {
        Record("GetIconURL", id);
        return id < IconURLs.Count ? IconURLs[id] : "";
    }

    public void OnIconClicked(int id)
    {
        Record("OnIconClicked", id);
    }

    public int getGiftCtrlFlagUse(int giftId)
    {
        Record("getGiftCtrlFlagUse", giftId);
        return GiftFlags.GetValueOrDefault(giftId);
    }

    public bool isSupportExit()
    {
        Record("isSupportExit");
        return SupportExit;
    }

    public bool isMoreGameBtn()
    {
        Record("isMoreGameBtn");
        return MoreGameBtn;
    }

    public void orderPay(int payId)
    {
        Record("orderPay", payId);
    }

    public void orderPay(int payId, string userData)
    {
        Record("orderPay", payId, userData);
    }

    public void orderPay(int payId, int price, string userData)
    {
        Record("orderPay", payId, price, userData);
    }

    public void useCDKey(string dhm)
    {
        Record("useCDKey", dhm);
    }

    public void TJCustomEvent(string eventId)
    {
        Record("TJCustomEvent", eventId);
    }

    public void TJCustomEvent(string eventId, string label)
    {
        Record("TJCustomEvent", eventId, label);
    }

    public void openActivity()
    {
        Record("openActivity");
    }

    public void openActivityNotice()
    {
        Record("openActivityNotice");
    }

    public void openRank()
    {
        Record("openRank");
    }

    public void openUserAgreement()
    {
        Record("openUserAgreement");
    }

    public void openExitGame()
    {
        Record("openExitGame");
    }

    public void openMoreGame()
    {
        Record("openMoreGame");
    }

    public void exitGame()
    {
        Record("exitGame");
    }

    public void ShockPhone()
    {
        Record("ShockPhone");
    }
}
