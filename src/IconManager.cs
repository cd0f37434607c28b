/*
 * Shows up to six cross-promotion icon buttons, four in a bottom row and two in a top row, loading
 * images and reporting clicks through ADManager. Awake keeps one instance across scenes; Start
 * finds the buttons by child name, wires their click handlers and calls OpenIcons. OpenIcons reads
 * the icon count and picks the row to show: none below 2, the top row with icons 0 and 1 for 2–3,
 * and the bottom row for 4 or more. Clicking a button reports its icon index and then swaps in a
 * random unused index, putting the clicked one back into the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class IconManager : MonoBehaviour
{
    /// <summary>
    /// The same persistent-singleton pattern as ADManager: the first Awake keeps its object and
    /// later copies destroy themselves.
    /// </summary>
    private static bool isExist = false;
    private static IconManager _instance = null;

    private Button m_iconBtn01;
    private Button m_iconBtn02;
    private Button m_iconBtn03;
    private Button m_iconBtn04;
    private Button m_iconBtn05;
    private Button m_iconBtn06;

    private RectTransform m_topIconRoot;
    private RectTransform m_bottomIconRoot;

    // 未使用的icon下标
    private List<int> m_iconIndexUnused;

    // 配置的前x个槽位上本身就有icon，不需要特殊处理
    private int designIconCount = 6;
    /// <summary>
    /// Refreshed from the bridge on every OpenIcons call.
    /// </summary>
    private int iconCount;

    /// <summary>
    /// Each holds the icon index shown on the matching button; button n starts at index n-1 until
    /// SetSprite overwrites it.
    /// </summary>
    private int m_clickID01 = 0;
    private int m_clickID02 = 1;
    private int m_clickID03 = 2;
    private int m_clickID04 = 3;
    private int m_clickID05 = 4;
    private int m_clickID06 = 5;

    /// <summary>
    /// Ensures the unused-index pool is built only once, even if OpenIcons is called again.
    /// </summary>
    private bool isInit = false;

    public static IconManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IconManager();
            }
            return _instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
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

    void Start()
    {
        // These child names must exist; otherwise Find returns null and GetComponent throws.
        m_bottomIconRoot = transform.Find("bottomIcons").GetComponent<RectTransform>();
        m_topIconRoot = transform.Find("topIcons").GetComponent<RectTransform>();

        m_iconBtn01 = m_bottomIconRoot.Find("Icon01").GetComponent<Button>();
        m_iconBtn02 = m_bottomIconRoot.Find("Icon02").GetComponent<Button>();
        m_iconBtn03 = m_bottomIconRoot.Find("Icon03").GetComponent<Button>();
        m_iconBtn04 = m_bottomIconRoot.Find("Icon04").GetComponent<Button>();
        m_iconBtn05 = m_topIconRoot.Find("Icon05").GetComponent<Button>();
        m_iconBtn06 = m_topIconRoot.Find("Icon06").GetComponent<Button>();


        m_iconBtn01.onClick.AddListener(OnBtnClicked01);
        m_iconBtn02.onClick.AddListener(OnBtnClicked02);
        m_iconBtn03.onClick.AddListener(OnBtnClicked03);
        m_iconBtn04.onClick.AddListener(OnBtnClicked04);
        m_iconBtn05.onClick.AddListener(OnBtnClicked05);
        m_iconBtn06.onClick.AddListener(OnBtnClicked06);

        // Created before OpenIcons, because initIconImage adds to it.
        m_iconIndexUnused = new List<int>();
        // 基础设置
        Instance.OpenIcons();
    }

    // 随机icon资源放置到指定的位置
    private void initIconImage()
    {
        // For example, iconCount 9 fills the pool with 0 to 8, and the next loop takes 0 to 5 for
        // the buttons, leaving 6, 7 and 8.
        for (int i = 0; i < iconCount; i++)
        {
            m_iconIndexUnused.Add(i);
        }

        // 配置的icon默认展示
        for (int i = 0; i < designIconCount; i++)
        {
            SetSprite(i + 1, i);
            m_iconIndexUnused.Remove(i);
        }
    }

    // 设置图片
    private void SetSprite(int btnID, int index)
    {
        // The URL is fetched through ADManager; SyncImage then loads it into the chosen button's
        // Image.
        string url = ADManager.Instance.GetIconURL(index);
        Debug.Log("图片地址：" + url);
        Image img = null;
        switch (btnID)
        {
            case 1:
                img = m_iconBtn01.GetComponent<Image>();
                m_clickID01 = index;
                break;
            case 2:
                img = m_iconBtn02.GetComponent<Image>();
                m_clickID02 = index;
                break;
            case 3:
                img = m_iconBtn03.GetComponent<Image>();
                m_clickID03 = index;
                break;
            case 4:
                img = m_iconBtn04.GetComponent<Image>();
                m_clickID04 = index;
                break;
            case 5:
                img = m_iconBtn05.GetComponent<Image>();
                m_clickID05 = index;
                break;
            case 6:
                img = m_iconBtn06.GetComponent<Image>();
                m_clickID06 = index;
                break;
            default:
                break;
        }
        SyncImage.Instance.SetAsyncImage(url, img);
    }

    // 渲染icon
    private void ShowIcon(bool isShowTop, bool isShowBottom)
    {
        m_topIconRoot.gameObject.SetActive(isShowTop);
        m_bottomIconRoot.gameObject.SetActive(isShowBottom);
    }

    // 打开icon显示
    public void OpenIcons()
    {
        iconCount = ADManager.Instance.GetIconCount();
        // 初始化图片
        if (!isInit && iconCount >= 4)
        {
            initIconImage();
            isInit = true;
        }
        Debug.Log("打开Icons");
        // For example, a count of 3 takes the second branch: buttons 5 and 6 show icons 0 and 1,
        // and the top row is shown alone.
        if (iconCount < 2)
        {
            ShowIcon(false, false);
        }
        else if (iconCount >= 2 && iconCount < 4)
        {
            // The top row's buttons 5 and 6 show icons 0 and 1.
            SetSprite(5, 0);
            SetSprite(6, 1);
            ShowIcon(true, false);
        }
        else if (iconCount >= 4 && iconCount < 6)
        {
            // Both branches for four or more icons show only the bottom row.
            ShowIcon(false, true);
        }
        else if (iconCount >= 6)
        {
            ShowIcon(false, true);
        }
    }

    // 关闭icon显示
    public void CloseIcons()
    {
        Debug.Log("关闭Icons");
        ShowIcon(false, false);
    }

    // 事件监控
    private void OnBtnClicked01() 
    {
        ADManager.Instance.OnIconClicked(m_clickID01);
        updateIconFromList(1, m_clickID01);
    }
    private void OnBtnClicked02()
    {
        ADManager.Instance.OnIconClicked(m_clickID02);
        updateIconFromList(2, m_clickID02);
    }
    private void OnBtnClicked03()
    {
        ADManager.Instance.OnIconClicked(m_clickID03);
        updateIconFromList(3, m_clickID03);
    }
    private void OnBtnClicked04()
    {
        ADManager.Instance.OnIconClicked(m_clickID04);
        updateIconFromList(4, m_clickID04);
    }
    private void OnBtnClicked05()
    {
        ADManager.Instance.OnIconClicked(m_clickID05);
        updateIconFromList(5, m_clickID05);
    }
    private void OnBtnClicked06()
    {
        ADManager.Instance.OnIconClicked(m_clickID06);
        updateIconFromList(6, m_clickID06);
    }

    // 数组相关方法
    private void updateIconFromList(int btnIndex, int clickID)
    {
        // For example, with pool [6, 7, 8] and button 2 showing 1: if 7 is picked, the pool
        // becomes [6, 8, 1], and SetSprite shows 7 on button 2 and sets m_clickID02 to 7.
        if (m_iconIndexUnused.Count > 0)
        {
            // The integer form of Random.Range excludes its upper bound, so c is always a valid
            // index into the pool.
            int c = Random.Range(0, m_iconIndexUnused.Count);
            int iconIndex = m_iconIndexUnused[c];
            m_iconIndexUnused.Remove(iconIndex);
            m_iconIndexUnused.Add(clickID);
            SetSprite(btnIndex, iconIndex);
        }
        else 
        {
            Debug.Log("未使用的Icon元素为空");
        }
    }
}
