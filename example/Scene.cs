/*
 * Builds in code the objects the game's scripts expect, giving them the references an inspector
 * would set. Build makes the ad and icon managers, six icon buttons in two rows, a Canvas holding
 * the hidden revive, level-fail and continue screens, the GameManager and the camera; Find
 * resolves slash paths from a root object for the host and the tests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects the game's scene holds, with their inspector values (engine scenes are not written).
/// </summary>
public static class Scene
{
    public static void Build()
    {
        new GameObject("ADManager", typeof(ADManager), typeof(AudioSource));

        GameObject icons = new GameObject("IconManager");
        Transform bottom = Make("bottomIcons", icons.transform).transform;
        Transform top = Make("topIcons", icons.transform).transform;
        foreach (string name in new[] { "Icon01", "Icon02", "Icon03", "Icon04" })
        {
            Make(name, bottom, typeof(Image), typeof(Button));
        }
        Make("Icon05", top, typeof(Image), typeof(Button));
        Make("Icon06", top, typeof(Image), typeof(Button));
        // IconManager is added only after its rows and icons exist, because AddComponent runs
        // Awake at once, and OnEnable too on an active object.
        icons.AddComponent<IconManager>();

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        GameObject fuhuo = Make("Fuhuo", canvas.transform);
        GameObject levelFail = Make("LevelFailUI", canvas.transform);
        GameObject jixu = Make("jixu", canvas.transform);
        // These are hidden before FuhuoUi is added, so its OnEnable does not run during the build
        // but only when the screen is shown.
        fuhuo.SetActive(false);
        levelFail.SetActive(false);
        jixu.SetActive(false);
        FuhuoUi fuhuoUi = fuhuo.AddComponent<FuhuoUi>();
        fuhuoUi.jixu = jixu;
        fuhuoUi.text = Make("Text", fuhuo.transform, typeof(Text)).GetComponent<Text>();
        Make("Image", fuhuo.transform, typeof(Image));
        Make("Button", fuhuo.transform, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(fuhuoUi.FuhuoBtn);

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.isMove = true;
        gameManager.LevelFailUI = levelFail;
        gameManager.Fuhuo = fuhuo;

        new GameObject("Main Camera", typeof(CameraMovement));
    }

    // A UI object under parent.
    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // Every object made here gets a RectTransform, whatever other components are passed.
        GameObject go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent);
        return go;
    }

    // The object at a path: a root object's name, then child names, '/' between; inactive objects too.
    public static GameObject Find(string path)
    {
        // Splitting with a count of 2 keeps the rest of the path whole: "Canvas/Fuhuo/Text" gives
        // root "Canvas" and "Fuhuo/Text" for Transform.Find. The first parentless object with that
        // name in PlayerLoop.Objects wins.
        string[] names = path.Split('/', 2);
        GameObject root = PlayerLoop.Objects.FirstOrDefault(g => g.transform.parent == null && g.name == names[0]);
        Transform found = names.Length == 1 ? root?.transform : root?.transform.Find(names[1]);
        return found?.gameObject ?? throw new ArgumentException("no object at " + path);
    }
}
