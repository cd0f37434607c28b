/*
 * Runs the revive panel, a 10-second countdown shown in whole seconds beside a spinning image,
 * after which the level-fail UI replaces the panel. OnEnable resets the count and shows the revive
 * button only if level_fail is set. FuhuoBtn opens the video ad and mutes the sound; the video
 * callback then calls syntony to revive or tiaoguo to fall through to the fail UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class FuhuoUi : MonoBehaviour
{
    //执行复活界面
    bool isFuhuo;
    public Text text;
    public GameObject jixu;
	// 当前旋转角度
    float rotation;
    /// <summary>
    /// Seconds left; reset to 10 on each enable.
    /// </summary>
    float num = 10;
    void OnEnable() {
        Debug.Log("当前执行复活界面代码"+ AdButtonManager.Instance.level_fail);

        isFuhuo = false;
        
		num= 10;
        text.text =num.ToString();

        if (AdButtonManager.Instance.level_fail)
        {
            gameObject.transform.Find("Button").gameObject.SetActive(true);
        }
        else {
            gameObject.transform.Find("Button").gameObject.SetActive(false);
        }
    }
	
    private void FixedUpdate()
    {
        // Counting stops at 1, so the display reaches 1 and then Xianshi runs. Deactivating the
        // panel there stops further FixedUpdate calls.
        if (num>1)
        {
            num -= Time.deltaTime;
        }
        else if(!isFuhuo)
        {
            Xianshi();
        }
        text.text = System.Math.Floor(num).ToString();

        // 1.44 degrees per physics step; at the default 50 steps per second this is 72 degrees per
        // second.
        rotation -= 1.44f;
        transform.Find("Image").rotation = Quaternion.Euler(new Vector3(0, 0, rotation));
    }
	//看广告期间不计时
    public void isReturn() {
        isFuhuo = false;
    }

    private void Xianshi()
    {
        Debug.Log("/////倒计时完毕");
        gameObject.SetActive(false);
        // LevelFailUI must be assigned on GameManager, or this line throws.
        GameManager.gm.LevelFailUI.SetActive(true);
    }
	//跳过广告
   public void tiaoguo (){
        isFuhuo = true;

        Xianshi();
        gameObject.SetActive(false);
    }
	//复活按钮
   public void FuhuoBtn (){
        isFuhuo = true;

        Debug.Log("点击复活按钮+开始播放视频");
        ADManager.Instance.OpenAd("level_fail_mfzs");
		ADManager.Instance.closeSource (0);
    }
	//复活命令回调
    public void  syntony(){

		Debug.Log ("视频看完回调");
        jixu.SetActive(true);
        // Hides GameManager's revive panel rather than this component's own object.
        GameManager.gm.Fuhuo.SetActive(false);
       GameObject.FindObjectOfType<CameraMovement>().Returnpos();
    }

}
