using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the bed dialogue, which can move the player to the dungeon. It works like talk_base, except
/// that once GameController.IfToilerOver is true, load_dialogue always picks Content_4. On page
/// BranchPos it then shows a choice: z closes the dialogue, and c starts sleeping. sleeping darkens
/// the screen through LTSCTR, waits, moves the camera bounds and the player to DungeonPl, changes
/// the music, and fades back in before unfreezing.
/// </summary>
public class talk_bed : MonoBehaviour
{
    public GameObject GC;
    public Text BranchTextBar;

    public GameObject dungeonLight;
    public GameObject DungeonPl;
    public GameObject LTSCTR;

    public GameObject Player;
    public GameObject Button;

    public AudioSource Ascent;

    public Text TextBar;

    public float Frequency = 0.05f;
    private float Next = 1f;

    public string[] Content_1;
    public string[] Content_2;
    public string[] Content_3;
    public string[] Content_4;
    private string[] NowContent;



    private bool talking;
    private int i;
    private int pages;
    private string[] charactor;
    public bool ifHasBranch;
    public int BranchPos;

    /// <summary>
    /// Refreshed from GameController in load_dialogue, and forced to 4 once IfToilerOver is set.
    /// </summary>
    private int NowSpeaking = 1;
    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Tints the sprite while a collider is inside the trigger; OnTriggerExit2D restores plain
        // white.
        GetComponent<SpriteRenderer>().material.color = new Color(1f, 1f, 1f, 1.25f);
    }
    public void OnTriggerStay2D(Collider2D collision)
    {
        if (talking == false && (Input.GetKey("x")))
        {
            // No freezing check here, unlike talk_Study and talk_toilet.
            if (Player.GetComponent<Rigidbody2D>().velocity.magnitude <= 1)
            {
                // Loads using the current stage; load_dialogue may override it with 4.
                load_dialogue(GC.GetComponent<GameController>().NowSpeaking);
              
                TextBar.gameObject.SetActive(true);
                this.talking = true;
                MoveMent.freezing = true;
            }

        }

    }
    public void OnTriggerExit2D(Collider2D collision)
    {
        GetComponent<SpriteRenderer>().material.color = new Color(1f, 1f, 1f, 1f);
    }
    public void TalkingNow()
    {
        TextBar.gameObject.SetActive(true);
        talking = true;
        MoveMent.freezing = true;
    }
    /// <summary>
    /// Clears the text, restarts at page 0 and reloads content. It also unfreezes the player, so
    /// sleeping freezes again right after calling it.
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

    public void Start()
    {
        GC = GameObject.FindGameObjectWithTag("MainCamera");
        NowSpeaking = GC.GetComponent<GameController>().NowSpeaking;
        Player = GameObject.Find("Player");        
        load_dialogue(NowSpeaking);
    }
    public void load_dialogue(int ContentNo)
    {
        NowSpeaking = GC.GetComponent<GameController>().NowSpeaking;
        // talk_toilet sets IfToilerOver. From then on, any requested number becomes 4.
        if (GC.GetComponent<GameController>().IfToilerOver == true)
        {
            NowSpeaking = 4;
            ContentNo = 4;
        }
        // Numbers outside 1 to 4 keep the previously chosen array.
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
                NowContent = Content_4;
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
    /// The first Fading call here darkens the screen and the second reveals it. This depends on
    /// LTSCTR's alternating direction, where its opening fade-in already used one call.
    /// </summary>
    IEnumerator sleeping()
    {
        // A coroutine runs synchronously until its first yield, so talking is already false before
        // the next FixedUpdate. Holding c therefore can't start this twice.
        StopTalkingNow();
        BranchTextBar.gameObject.SetActive(false);
        MoveMent.freezing = true;
        
        this.LTSCTR.GetComponent<LTSCTR>().Fading();
        dungeonLight.SetActive(true);
        // The 10 s wait has to cover the darkening fade, whose length depends on LTSCTR's
        // fade_time.
        yield return new WaitForSeconds(10f);
        // These are MoveMent statics, so from its next Update the camera uses the new height and
        // right limit; LMax is an instance field and stays unchanged.
        MoveMent.CameraY = -5.45f;
        MoveMent.RMax = 32.0f;
        Player.transform.position = DungeonPl.transform.position;
        // Asks ClipController for clip index 4, stepping volume by 0.006 per frame.
        ClipController.fade_BGM(4, 0.006f, 50);
        this.LTSCTR.GetComponent<LTSCTR>().Fading();
        // The player stays frozen for 5 s while the reveal fade runs.
        yield return new WaitForSeconds(5f);
        MoveMent.freezing = false;

    }
    void speak()
    {
        if (i < charactor.Length)
        {
            Ascent.Play();
            this.TextBar.text += charactor[i];
            i++;
        }
        else if (BranchPos == pages && GC.GetComponent<GameController>().IfToilerOver == true)
        {

            BranchTextBar.gameObject.SetActive(true);
            if (Input.GetKey("z"))
            {
                BranchTextBar.gameObject.SetActive(false);
                

                StopTalkingNow();

            }
            else if (Input.GetKey("c"))
            {
                StartCoroutine(sleeping());

            }
        }
        else if (i == charactor.Length)
        {
            Button.SetActive(true);
            if (Input.GetKey("z"))
            {
                // A single-page array closes on the first z.
                if (pages == NowContent.Length - 1)
                {
                    this.TextBar.text = string.Empty;
                    i = 0;
                    pages = 0;
                    Button.SetActive(false);
                    TextBar.gameObject.SetActive(false);
                    talking = false;
                    MoveMent.freezing = false;

                    // Reloads page 0, re-applying the IfToilerOver override, so the next
                    // conversation starts fresh.
                    load_dialogue(NowSpeaking);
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
        // Set on every call, so z and c are polled only every Frequency seconds.
        Next = Time.time + Frequency;
    }
}
