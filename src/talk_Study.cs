using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the study dialogue and its branching scene. Pressing x inside the trigger while nearly
/// still and unfrozen starts the content chosen by NowSpeaking, which is copied from GameController
/// at Start. speak types it out, and on the page equal to BranchPos it offers a choice. z closes
/// the dialogue. c lights the lamp, fades the music and, through timed Invokes, plays the scene
/// dialogue (4). Finishing that switches the background to night, and later the closing dialogue
/// (5) plays. Finishing 5 sets GameController.NowSpeaking to 2, the value the other talk scripts
/// read.
/// </summary>
public class talk_Study : MonoBehaviour
{
    public GameObject BackGroundControl;
    public GameObject GC;
    public AudioSource turningSE;
    public GameObject Lamplight;
    public GameObject Player;
    public GameObject Button;
    public AudioSource Ascent;

    public Text TextBar;
    public Text BranchTextBar;
    public GameObject blackScreen;

    private bool talking;

    public float Frequency = 0.05f;
    private float Next = 1f;
    public string[] Content_1;
    public string[] Content_2;
    public string[] Content_3;
    public string[] Content_scene;
    public string[] Content_sceneOver;
    /// <summary>
    /// Array chosen by load_dialogue; pages indexes into it.
    /// </summary>
    private string[] NowContent;

    private int i;
    private int pages;
    private string[] charactor;
    /// <summary>
    /// Set by branchBegin and read when a dialogue finishes, to start the night sequence once.
    /// </summary>
    public bool IfBranchBegin;
    public bool IfBranchOver;
    public int BranchPos;

    /// <summary>
    /// Copied from GameController at Start; afterwards only this class's own branch code changes
    /// it.
    /// </summary>
    private int NowSpeaking = 1;


    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Tints the sprite while a collider is inside the trigger; OnTriggerExit2D restores plain
        // white.
        GetComponent<SpriteRenderer>().material.color = new Color(1f, 1f, 1f, 1.25f);
    }
    /// <summary>
    /// Doesn't reset i or pages; it relies on StopTalkingNow having reset them and load_dialogue
    /// having filled charactor.
    /// </summary>
    public void TalkingNow()
    {
        TextBar.gameObject.SetActive(true);
        talking = true;
        MoveMent.freezing = true;
    }
    /// <summary>
    /// Clears the text, restarts at page 0 and reloads NowSpeaking's content so the next talk
    /// starts fresh. It also unfreezes the player, so callers that need the player held must set
    /// freezing again afterwards.
    /// </summary>
    public void StopTalkingNow()
    {
        this.TextBar.text = string.Empty;
        i = 0;
        pages = 0;
        Button.SetActive(false);
        TextBar.gameObject.SetActive(false);
        talking = false;

        MoveMent.freezing = false;
        load_dialogue(NowSpeaking);
    }
    public void OnTriggerStay2D(Collider2D collision)
    {
        if (talking == false && (Input.GetKey("x")))
        {
            // The freezing check keeps a new talk from starting while a timed sequence is holding
            // the player.
            if (Player.GetComponent<Rigidbody2D>().velocity.magnitude <= 1 && MoveMent.freezing == false)
            {
                TalkingNow();
            }

        }

    }
    public void OnTriggerExit2D(Collider2D collision)
    {
        GetComponent<SpriteRenderer>().material.color = new Color(1f, 1f, 1f, 1f);
    }


    public void Start()
    {
        GC = GameObject.FindGameObjectWithTag("MainCamera");
        NowSpeaking = GC.GetComponent<GameController>().NowSpeaking;
        Player = GameObject.Find("Player");
        load_dialogue(NowSpeaking);
    }
    public void load_dialogue(int ContentNo)
    {
        // Numbers other than 1 to 5 keep the previously chosen array.
        switch (ContentNo)
        {
            case (1):
                NowContent = Content_1;
                break;
            case (2):
                NowContent = Content_2;
                break;
            case (3):
                NowContent = Content_3;
                break;
            case (4):
                NowContent = Content_scene;
                break;
            case (5):
                NowContent = Content_sceneOver;
                break;
        }
        this.charactor = NowContent[0].Select(x => x.ToString()).ToArray();
    }
    void FixedUpdate()
    {

        if (Time.time > Next && this.talking)
        {
            speak();
        }

    }
    /// <summary>
    /// From the c press: branchBegin runs 1 s later, then Branch_talking 2 s after that, behind the
    /// black screen.
    /// </summary>
    void branchBegin()
    {
        IfBranchBegin = true;
        blackScreen.SetActive(true);
        MoveMent.freezing = true;
        Invoke("Branch_talking", 2f);
    }
    /// <summary>
    /// Invoked 9 s after the scene dialogue ends. It removes the black screen and starts the
    /// closing dialogue.
    /// </summary>
    void Branch_Overtalking()
    {

        blackScreen.SetActive(false);
        StartCoroutine(FinalTalking());
    }
    private IEnumerator FinalTalking()
    {

        MoveMent.freezing = true;
        // The player stays frozen for the 3.5 s before the closing dialogue opens.
        yield return new WaitForSeconds(3.5f);
        NowSpeaking = 5;
        load_dialogue(NowSpeaking);
        TalkingNow();

    }
    void Branch_talking()
    {
        // BranchPos -1 never equals pages, which is never below 0, so the scene dialogue and later
        // ones skip the choice prompt. The slower Frequency is never reset here, so it also
        // applies to later dialogues.
        Frequency = 0.07f;
        BranchPos = -1;
        NowSpeaking = 4;
        load_dialogue(NowSpeaking);
        TalkingNow();
        MoveMent.freezing = true;
    }
    void speak()
    {
        if (i < charactor.Length)
        {
            Ascent.Play();
            
            this.TextBar.text += charactor[i];
            i++;
        }
        else if (BranchPos == pages)
        {
            BranchTextBar.gameObject.SetActive(true);
            if (Input.GetKey("z"))
            {
                BranchTextBar.gameObject.SetActive(false);  
                StopTalkingNow();

            }
            else if (Input.GetKey("c"))
            {
                turningSE.Play();

                Lamplight.SetActive(true);
                // Asks ClipController for clip index 3, stepping volume by 0.02 per frame.
                ClipController.fade_BGM(3, 0.02f, 100);
                StopTalkingNow();
                // StopTalkingNow unfreezes, so freezing is set again to keep a new talk from
                // starting in the one-second gap before branchBegin.
                MoveMent.freezing = true;
                BranchTextBar.gameObject.SetActive(false);


                Invoke("branchBegin", 1);
            }


        }
        else if (i == charactor.Length)
        {
            Button.SetActive(true);
            if (Input.GetKey("z"))
            {

                if (this.pages == NowContent.Length - 1)
                {
                    StopTalkingNow();

                    // True only when the finished dialogue was the scene started by branchBegin.
                    // StopTalkingNow just unfroze the player, so freezing is set again for the 9 s
                    // wait.
                    if (this.IfBranchBegin)
                    {
                        ClipController.fade_BGM(2, 0.005f, 70);
                        BackGroundControl.GetComponent<LTSCTR>().Set_Ground("night");
                        MoveMent.freezing = true;
                        Invoke("Branch_Overtalking", 9);
                        IfBranchBegin = false;
                    }
                    // StopTalkingNow has already reloaded dialogue 5; this block replaces it with
                    // dialogue 2.
                    if (NowSpeaking == 5)
                    {
                        Debug.Log("nowend");
                        turningSE.Play();
                        MoveMent.freezing = false;
                        Lamplight.SetActive(false);
                        // Writing the stage back to GameController lets talk_base, talk_bed and
                        // talk_toilet read stage 2 when they next load; talk_toilet uses it to
                        // start goto_toilet.
                        GC.GetComponent<GameController>().NowSpeaking = 2;
                        Debug.Log(GC.GetComponent<GameController>().NowSpeaking);
                        load_dialogue(2);
                        NowSpeaking = 2;
                    }
                }
                else
                {
                    this.TextBar.text = string.Empty;
                    pages++;
                    this.charactor = NowContent[pages].Select(x => x.ToString()).ToArray();
                    i = 0;
                    Button.SetActive(false);
                }
            }
        }
        // Set on every call, so choices and page keys are polled at the typing rate.
        Next = Time.time + Frequency;
    }
}
