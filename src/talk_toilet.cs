using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the toilet trigger. Pressing x inside the trigger while the player is nearly still and
/// unfrozen checks GameController.NowSpeaking. At stage 2, goto_toilet runs: the first visit hides
/// the player sprite for two 3-second waits, with a sound between them, then sets IfToilerOver,
/// which switches talk_bed to its Content_4 choice. Later stage-2 visits just show Content_2. At
/// other stages, the dialogue for this class's NowSpeaking is typed out by speak, which pages with
/// z and closes through StopTalkingNow.
/// </summary>
public class talk_toilet : MonoBehaviour
{
    public GameObject GC;

    public AudioSource turningSE;

    public GameObject Player;
    public GameObject Button;

    public AudioSource Ascent;

    public Text TextBar;
    public GameObject playerSprite;
    public float Frequency = 0.05f;
    private float Next = 1f;

    public string[] Content_1;
    public string[] Content_2;
    public string[] Content_3;
    public string[] Content_scene;
    public string[] Content_sceneOver;
    private string[] NowContent;

    private bool talking;
    private int i;
    private int pages;
    private string[] charactor;
    public bool IfBranchBegin;
    public bool IfBranchOver;
    public int BranchPos;

    /// <summary>
    /// Copied from GameController only at Start and never updated here, so non-stage-2 visits show
    /// the dialogue for the stage current when the scene started.
    /// </summary>
    private int NowSpeaking = 1;


    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Tints the sprite while a collider is inside the trigger; OnTriggerExit2D restores plain
        // white.
        GetComponent<SpriteRenderer>().material.color = new Color(1f, 1f, 1f, 1.25f);
    }
    public void TalkingNow()
    {
        TextBar.gameObject.SetActive(true);
        talking = true;
        MoveMent.freezing = true;
    }
    /// <summary>
    /// Clears the text, restarts at page 0, unfreezes the player and reloads NowSpeaking's content,
    /// which undoes goto_toilet's switch to Content_2.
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
            // Requiring freezing false stops a held key starting another visit during one.
            if (Player.GetComponent<Rigidbody2D>().velocity.magnitude <= 1 && MoveMent.freezing == false)
            {
                // Reads GameController's current stage rather than the copy taken at Start, so the
                // switch to 2 made by talk_Study takes effect at once.
                if (GC.GetComponent<GameController>().NowSpeaking == 2)
                {
                    StartCoroutine(goto_toilet());
                }
                else
                {
                    load_dialogue(NowSpeaking);
                    TalkingNow();
                }
            }

        }

    }
    IEnumerator goto_toilet()
    {
        // IfToilerOver is set only at the end of this block, so the hidden-sprite sequence plays
        // once; every later stage-2 visit takes the else branch.
        if (GC.GetComponent<GameController>().IfToilerOver == false)
        {
            MoveMent.freezing = true;
            playerSprite.SetActive(false);
            yield return new WaitForSeconds(3f);
            turningSE.Play();
            yield return new WaitForSeconds(3f);
            MoveMent.freezing = false;
            playerSprite.SetActive(true);
            // talk_bed reads this flag in load_dialogue and switches to Content_4 with its branch
            // choice.
            GC.GetComponent<GameController>().IfToilerOver = true;
        }
        else
        {
            // Takes effect only for this conversation, since StopTalkingNow reloads NowSpeaking's
            // content when it ends.
            load_dialogue(2);
            TalkingNow();
        }

    }
    public void OnTriggerExit2D(Collider2D collision)
    {
        GetComponent<SpriteRenderer>().material.color = new Color(1f, 1f, 1f, 1);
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
        // Splits the first page into one-character strings: "Hi" gives {"H", "i"}.
        this.charactor = NowContent[0].Select(x => x.ToString()).ToArray();
    }
    void FixedUpdate()
    {

        if (Time.time > Next && this.talking)
        {
            speak();
        }

    }
    void speak()
    {
        if (i < charactor.Length)
        {
            Ascent.Play();

            this.TextBar.text += charactor[i];
            i++;
        }
        else if (i == charactor.Length)
        {
            Button.SetActive(true);
            // GetKey is true on every tick while z is held, so holding it moves to the next page
            // as soon as each one is typed.
            if (Input.GetKey("z"))
            {

                // On the last page, z ends the conversation; a single-page array closes on the
                // first z.
                if (this.pages == NowContent.Length - 1)
                {
                    StopTalkingNow();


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
        // Set on every call, including while waiting, so z is polled only every Frequency seconds.
        Next = Time.time + Frequency;
    }
}
