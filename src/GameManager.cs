using UnityEngine;

/// <summary>
/// The game state that the camera and the revive screen read.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager gm;

    public bool boolGameComplete;
    public bool boolGameOver;
    public bool isMove;
    public GameObject LevelFailUI;
    public GameObject Fuhuo;

    void Awake()
    {
        gm = this;
    }
}
