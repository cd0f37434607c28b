/*
 * Moves the camera toward negative z every frame at a speed scaled by the active scene's build
 * index, and steps it back 5 units after an ad revive. OnEnable resets the position to (0, 0, -4)
 * and raises cameraSpeed by 1% to 10%, in bands of five scenes. LateUpdate moves the camera only
 * while GameManager reports the level neither complete nor over and movement allowed.
 */
using UnityEngine;
//相机跟随 拉近拉远

public class CameraMovement : MonoBehaviour
{
    int buildIndex;
    //控制相机的速率
    public double cameraSpeed = 3;
    void OnEnable() {
        buildIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        transform.position = new Vector3(0f, 0f, -4F);
        // For example, build index 12 falls in the "> 10" band, giving 3 × 1.03 = 3.09, and index
        // 0 keeps 3. The factor multiplies the field's current value, so each OnEnable scales it
        // again.
        if (buildIndex>45)
        {
            cameraSpeed = (float)cameraSpeed * 1.1;
        }
        else if (buildIndex>40)
        {
            cameraSpeed = (float)cameraSpeed * 1.09;
        }
        else if (buildIndex > 35)
        {
            cameraSpeed = (float)cameraSpeed * 1.08;
        }
        else if (buildIndex > 30)
        {
            cameraSpeed = (float)cameraSpeed * 1.07;
        }
        else if (buildIndex > 25)
        {
            cameraSpeed = (float)cameraSpeed * 1.06;
        }
        else if (buildIndex > 20)
        {
            cameraSpeed = (float)cameraSpeed * 1.05;
        }
        else if (buildIndex > 15)
        {
            cameraSpeed = (float)cameraSpeed * 1.04;
        }
        else if (buildIndex > 10)
        {
            cameraSpeed = (float)cameraSpeed * 1.03;
        }
        else if (buildIndex > 5)
        {
            cameraSpeed = (float)cameraSpeed * 1.02;
        }
        else if (buildIndex>0)
        {
            cameraSpeed = (float)cameraSpeed * 1.01;
        }
        Debug.Log(cameraSpeed);
        
    }
    // Update is called once per frame
	//设置相机的画面
    void LateUpdate()
    {
        if (!GameManager.gm.boolGameComplete && !GameManager.gm.boolGameOver && GameManager.gm.isMove)
        {
            // -Vector3.forward is (0, 0, -1), so z drops by cameraSpeed units per second whatever
            // the frame rate.
            transform.position += Time.deltaTime * -Vector3.forward * (float)cameraSpeed;
        }
    }
    //广告复活相机向前移动
    public void Returnpos() {
        // Adding 5 to z moves against the travel direction; at speed 3 this undoes about 1.7
        // seconds of travel.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z+5f);

    }

}
