/*
 * Checks the game's scripts by running the example scene through frames and asserting what the
 * objects, the camera and GameActivity's call log show afterwards. The static constructor builds
 * one scene on Android and runs a first frame, so every Start has run before any test.
 * GameActivity's static flags decide the phone's answers, and the callbacks its methods send wait
 * in PlayerLoop's queue until the next frame, so the tests run a frame after each step that asks
 * the phone.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

// The singletons' flags are static, so the tests share one scene, run one at a time and undo what they change.
public class GameTests
{
    static GameTests()
    {
        Application.platform = RuntimePlatform.Android;
        Scene.Build();
        PlayerLoop.RunFrame();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    // A file:// URL of a PNG's leading bytes: signature and IHDR with the size, all the loader reads.
    static string Png(int width, int height)
    {
        byte[] bytes = new byte[33];
        new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }.CopyTo(bytes, 0);
        BinaryPrimitives.WriteInt32BigEndian(bytes.AsSpan(16), width);
        BinaryPrimitives.WriteInt32BigEndian(bytes.AsSpan(20), height);
        string path = Path.Combine(Path.GetTempPath(), $"icon{width}x{height}.png");
        File.WriteAllBytes(path, bytes);
        // The path is returned as an absolute file URI so that the loader's Uri reports IsFile.
        return new Uri(path).AbsoluteUri;
    }

    static double CameraSpeedAt(int buildIndex)
    {
        // Reads cameraSpeed from the camera of the rebuilt scene; the scene stays at this build
        // index afterwards.
        SceneManager.LoadScene(buildIndex);
        Scene.Build();
        return UnityEngine.Object.FindObjectOfType<CameraMovement>().cameraSpeed;
    }

    [Fact]
    public void CameraSpeedGrowsWithBuildIndexAndMovesOnlyWhilePlaying()
    {
        Assert.Equal(3.15, CameraSpeedAt(23), 5);
        Assert.Equal(3.3, CameraSpeedAt(46), 5);
        Assert.Equal(3, CameraSpeedAt(0), 5);

        Transform camera = Scene.Find("Main Camera").transform;
        float z = camera.position.z;
        Frames(10);
        // The expected 0.6 equals speed 3 times the fixed 0.02 seconds per frame times 10 frames,
        // toward negative z.
        Assert.Equal(z - 0.6f, camera.position.z, 4);

        z = camera.position.z;
        // Five frames with game over, then five with game complete, must leave the camera where it
        // was.
        GameManager.gm.boolGameOver = true;
        Frames(5);
        GameManager.gm.boolGameOver = false;
        GameManager.gm.boolGameComplete = true;
        Frames(5);
        GameManager.gm.boolGameComplete = false;
        Assert.Equal(z, camera.position.z);

        UnityEngine.Object.FindObjectOfType<CameraMovement>().Returnpos();
        Assert.Equal(z + 5, camera.position.z, 4);
    }

    [Fact]
    public void ManagersKeepTheFirstCopyAcrossSceneLoads()
    {
        // Build makes a second ADManager and IconManager object; the assertions require the
        // earlier instances to remain and only one object of each name.
        ADManager ad = ADManager.Instance;
        IconManager icons = IconManager.Instance;
        SceneManager.LoadScene(0);
        Scene.Build();
        Assert.Same(ad, ADManager.Instance);
        Assert.Single(PlayerLoop.Objects, g => g.name == "ADManager");
        Assert.Single(PlayerLoop.Objects, g => g.name == "IconManager");
        Assert.Same(icons, UnityEngine.Object.FindObjectOfType<IconManager>());
    }

    [Fact]
    public void ReviveScreenCountsDownThenShowsLevelFail()
    {
        GameObject fuhuo = Scene.Find("Canvas/Fuhuo");
        fuhuo.SetActive(true);
        Assert.Equal("10", Scene.Find("Canvas/Fuhuo/Text").GetComponent<Text>().text);
        Assert.False(Scene.Find("Canvas/Fuhuo/Button").activeSelf);

        Frames(1);
        Assert.Equal("9", Scene.Find("Canvas/Fuhuo/Text").GetComponent<Text>().text);
        // One frame is expected to drop the count to 9 and turn the image to -1.44 about z.
        Assert.Equal(-1.44f, Scene.Find("Canvas/Fuhuo/Image").transform.rotation.eulerAngles.z, 4);

        // After 460 more frames the screen must be hidden and LevelFailUI shown; the last line
        // hides LevelFailUI again for the other tests.
        Frames(460);
        Assert.False(fuhuo.activeSelf);
        Assert.True(GameManager.gm.LevelFailUI.activeSelf);
        GameManager.gm.LevelFailUI.SetActive(false);
    }

    [Fact]
    public void ImageLoadsFromFileUrlAndBadUrlLeavesItAlone()
    {
        GameObject holder = new GameObject("holder", typeof(RectTransform), typeof(Image));
        Image image = holder.GetComponent<Image>();
        // The coroutine's first step builds the WWW at once, but the sprite is only set in the
        // next frame's coroutine step, hence Frames(1).
        SyncImage.Instance.SetAsyncImage(Png(12, 7), image);
        Frames(1);
        Assert.Equal(12, image.sprite.texture.width);
        Assert.Equal(7, image.sprite.texture.height);

        Sprite loaded = image.sprite;
        // This string is not a valid URI, so WWW records an error and the sprite must stay the
        // same object.
        SyncImage.Instance.SetAsyncImage("the iconURL is null...", image);
        Frames(1);
        Assert.Same(loaded, image.sprite);
        UnityEngine.Object.Destroy(holder);
    }

    [Fact]
    public void BridgeReachesTheActivityOnAndroidOnly()
    {
        ADManager ad = ADManager.Instance;
        // Flag 7 is set so that GetGiftCtrlFlagUse has a non-zero answer to pass through.
        GameActivity.GiftFlags[7] = 1;
        GameActivity.Calls.Clear();
        ad.OpenAd("a");
        ad.CloseAd("b");
        ad.IsAdReady("c");
        ad.ShockPhone();
        ad.TJCustomEvent("start");
        ad.TJCustomEvent("level", "3");
        ad.OrderPay(1);
        ad.OrderPay(2, "coins");
        ad.OrderPay(3, 600, "gift");
        ad.UseCDKey("KEY1");
        Assert.Equal(1, ad.GetGiftCtrlFlagUse(7));
        ad.OpenActivityPage();
        ad.OpenActivityNotice();
        ad.OpenRank();
        ad.OpenUserAgreement();
        ad.ExitGame();
        ad.OnIconClicked(4);
        ad.GetIconURL(0);
        ad.GetIconCount();
        AndroidManager.OpenExitGame();
        AndroidManager.IsSupportExit();
        AndroidManager.IsMoreGameBtn();
        AndroidManager.OpenMoreGame();
        // Each call must reach the activity once, in order, under its Java name with its arguments
        // joined by ", ".
        Assert.Equal(new[] { "openAd(a)", "closeAd(b)", "isAdReady(c)", "ShockPhone()", "TJCustomEvent(start)",
            "TJCustomEvent(level, 3)", "orderPay(1)", "orderPay(2, coins)", "orderPay(3, 600, gift)", "useCDKey(KEY1)",
            "getGiftCtrlFlagUse(7)", "openActivity()", "openActivityNotice()", "openRank()", "openUserAgreement()",
            "exitGame()", "OnIconClicked(4)", "GetIconURL(0)", "GetIconCount()", "openExitGame()", "isSupportExit()",
            "isMoreGameBtn()", "openMoreGame()" }, GameActivity.Calls);
        // openAd and isAdReady queued callbacks; this frame delivers them here rather than in a
        // later test.
        Frames(1);

        // Off Android the same calls must reach nothing, and the gift flag reads 0.
        Application.platform = RuntimePlatform.WindowsEditor;
        GameActivity.Calls.Clear();
        ad.OpenAd("a");
        ad.IsAdReady("c");
        ad.OrderPay(3, 600, "gift");
        ad.UseCDKey("KEY1");
        Assert.Equal(0, ad.GetGiftCtrlFlagUse(7));
        Application.platform = RuntimePlatform.Android;
        Assert.Empty(GameActivity.Calls);
        GameActivity.GiftFlags.Clear();
    }

    static bool ReviveButtonShownAfterAdCheck()
    {
        // The activity answers through the queue with "1#" or "2#" depending on AdLoaded, so a
        // frame passes before the screen opens.
        ADManager.Instance.IsAdReady("level_fail_mfzs");
        Frames(1);
        GameObject fuhuo = Scene.Find("Canvas/Fuhuo");
        fuhuo.SetActive(true);
        bool shown = Scene.Find("Canvas/Fuhuo/Button").activeSelf;
        fuhuo.SetActive(false);
        return shown;
    }

    [Fact]
    public void AdReadinessShowsOrHidesTheReviveButton()
    {
        Assert.True(ReviveButtonShownAfterAdCheck());
        GameActivity.AdLoaded = false;
        Assert.False(ReviveButtonShownAfterAdCheck());
        GameActivity.AdLoaded = true;
    }

    [Fact]
    public void RevivesByVideoOrSkipsToLevelFail()
    {
        GameObject fuhuo = Scene.Find("Canvas/Fuhuo");
        AudioSource audio = Scene.Find("ADManager").GetComponent<AudioSource>();
        Transform camera = Scene.Find("Main Camera").transform;
        // With isMove off, the test expects the camera's z to change by exactly 5 on revive.
        GameManager.gm.isMove = false;
        float z = camera.position.z;

        fuhuo.SetActive(true);
        GameActivity.Calls.Clear();
        // The click must open the level_fail_mfzs video and disable the ADManager's AudioSource
        // until the answer is delivered in the next frame.
        Scene.Find("Canvas/Fuhuo/Button").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("openAd(level_fail_mfzs)", GameActivity.Calls[0]);
        Assert.False(audio.enabled);
        Frames(1);
        Assert.True(Scene.Find("Canvas/jixu").activeSelf);
        Assert.False(fuhuo.activeSelf);
        Assert.Equal(z + 5, camera.position.z, 4);
        Assert.True(audio.enabled);

        // With VideoWatched off the activity answers "2#", which must show LevelFailUI instead of
        // jixu.
        GameActivity.VideoWatched = false;
        fuhuo.SetActive(true);
        Scene.Find("Canvas/Fuhuo/Button").GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.True(GameManager.gm.LevelFailUI.activeSelf);
        Assert.False(fuhuo.activeSelf);
        Assert.True(audio.enabled);

        GameActivity.VideoWatched = true;
        GameManager.gm.LevelFailUI.SetActive(false);
        Scene.Find("Canvas/jixu").SetActive(false);
        GameManager.gm.isMove = true;
    }

    static bool[] IconRowsShownWith(int count)
    {
        GameActivity.IconURLs.Clear();
        for (int i = 0; i < count; i++)
        {
            // URL i gets a PNG i + 1 pixels wide, so a sprite's width tells which URL it came
            // from.
            GameActivity.IconURLs.Add(Png(i + 1, 1));
        }
        IconManager.Instance.OpenIcons();
        Frames(1);
        return IconRows();
    }

    static bool[] IconRows()
    {
        return new[] { Scene.Find("IconManager/topIcons").activeSelf, Scene.Find("IconManager/bottomIcons").activeSelf };
    }

    static float IconWidth(string path)
    {
        return Scene.Find("IconManager/" + path).GetComponent<Image>().sprite.rect.width;
    }

    [Fact]
    public void IconsPickRowsShowPhoneIconsAndSwapOnClick()
    {
        // With 9 URLs only the bottom row shows, and the six buttons hold URLs 0 to 5 in order.
        Assert.Equal(new[] { false, true }, IconRowsShownWith(9));
        string[] buttons = { "bottomIcons/Icon01", "bottomIcons/Icon02", "bottomIcons/Icon03", "bottomIcons/Icon04", "topIcons/Icon05", "topIcons/Icon06" };
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(i + 1, IconWidth(buttons[i]));
        }

        GameActivity.Calls.Clear();
        Scene.Find("IconManager/bottomIcons/Icon02").GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.Contains("OnIconClicked(1)", GameActivity.Calls);
        // Clicking the second icon reports index 1 and must swap in one of URLs 6 to 8, whose
        // widths are 7 to 9.
        Assert.Contains(IconWidth("bottomIcons/Icon02"), new[] { 7f, 8f, 9f });

        IconManager.Instance.CloseIcons();
        Assert.Equal(new[] { false, false }, IconRows());
        // With 3 URLs only the top row shows, holding URLs 0 and 1; with 1 URL neither row shows.
        Assert.Equal(new[] { true, false }, IconRowsShownWith(3));
        Assert.Equal(new[] { 1f, 2f }, new[] { IconWidth("topIcons/Icon05"), IconWidth("topIcons/Icon06") });
        Scene.Find("IconManager/topIcons/Icon05").GetComponent<Button>().onClick.Invoke();
        Assert.Contains("OnIconClicked(0)", GameActivity.Calls);
        Assert.Equal(new[] { false, false }, IconRowsShownWith(1));
        GameActivity.IconURLs.Clear();
    }
}
