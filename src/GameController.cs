using UnityEngine;



/// <summary>
/// Holds story progress read by the talk scripts; it is looked up on the object tagged MainCamera.
/// </summary>
public class GameController : MonoBehaviour {
    public bool IfToilerOver;
    public int NowSpeaking=1;
   

    // Use this for initialization
    void Start () {
        // The two-second delay leaves ClipController.Start time to assign BGMplayer first.
        Invoke("BGMBegin", 2f);
        Screen.SetResolution(1024, 768, false);
    }
    void BGMBegin()
    {
        ClipController.BGMplayer.Play();
        ClipController.fade_BGM(0,0.001f,0.6f);
    }
    // Update is called once per frame
    void Update () {
    }
}
