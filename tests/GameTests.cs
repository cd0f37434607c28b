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
        return new Uri(path).AbsoluteUri;
    }

    static double CameraSpeedAt(int buildIndex)
    {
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
        Assert.Equal(z - 0.6f, camera.position.z, 4);

        z = camera.position.z;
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
        Assert.Equal(-1.44f, Scene.Find("Canvas/Fuhuo/Image").transform.rotation.eulerAngles.z, 4);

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
        SyncImage.Instance.SetAsyncImage(Png(12, 7), image);
        Frames(1);
        Assert.Equal(12, image.sprite.texture.width);
        Assert.Equal(7, image.sprite.texture.height);

        Sprite loaded = image.sprite;
        SyncImage.Instance.SetAsyncImage("the iconURL is null...", image);
        Frames(1);
        Assert.Same(loaded, image.sprite);
        UnityEngine.Object.Destroy(holder);
    }
}
