using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a plain dialogue on a trigger object. Pressing x inside the trigger while the player is
/// nearly still loads the content for GameController's current NowSpeaking (1 to 3), opens the text
/// bar and freezes the player. FixedUpdate then calls speak every Frequency seconds to type one
/// character. When a page is fully typed, Button appears and z moves to the next page. On the last
/// page, z closes the bar, unfreezes the player and reloads page 0 for the next talk.
/// </summary>
public class talk_base : MonoBehaviour
{
    public GameObject GC;

    public GameObject Player;
    public GameObject Button;

    public AudioSource Ascent;

    public Text TextBar;

    

    public float Frequency = 0.05f;
    private float Next = 1f;

    public string[] Content_1;
    public string[] Content_2;
    public string[] Content_3;
    private string[] NowContent;

    private bool talking;
    private int i;
    private int pages;
    private string[] charactor;
    public bool ifHasBranch;
    public int BranchPos;

    /// <summary>
    /// Refreshed from GameController on every load_dialogue call.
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
            // Unlike talk_Study and talk_toilet, there is no freezing check here, so a talk can
            // start while another script holds the player.
            if (Player.GetComponent<Rigidbody2D>().velocity.magnitude <= 1)
            {
                // The stage is read at the moment of the talk, so changes other scripts make to
                // GameController.NowSpeaking apply from the next conversation.
                load_dialogue(GC.GetComponent<GameController>().NowSpeaking);
                

                TextBar.gameObject.SetActive(true);
                talking = true;
                MoveMent.freezing = true;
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
        // The field follows GameController, while the switch below still uses ContentNo.
        NowSpeaking = GC.GetComponent<GameController>().NowSpeaking;
        // Numbers other than 1 to 3 keep the previously chosen array.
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
            // as soon as each one is fully typed.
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
                    
                    // Restores charactor to the first page so the next conversation starts from
                    // the beginning.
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
        // Set on every call, including while waiting, so z is polled only every Frequency seconds.
        Next = Time.time + Frequency;
    }
}
