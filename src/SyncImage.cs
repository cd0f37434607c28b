using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads images from URLs. Its object is created on first use and kept across scene loads.
/// </summary>
public class SyncImage : MonoBehaviour
{
    private static SyncImage _instance;

    public static SyncImage Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SyncImage");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SyncImage>();
            }
            return _instance;
        }
    }

    public void SetAsyncImage(string url, Image image)
    {
        StartCoroutine(LoadImage(url, image));
    }

    // A failed load logs the error and leaves the image as it was.
    IEnumerator LoadImage(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("SyncImage: " + url + " -> " + www.error);
        }
        else
        {
            Texture2D texture = www.texture;
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
