/*
 * Plays a one-time opening dialogue. Start freezes the player and splits Content[0] into
 * one-character strings. After 9.5 s of play, if the player is inside the trigger and nearly
 * still, the text bar opens and FixedUpdate calls speak every Frequency seconds to type one
 * character per call. When a page is fully typed, Button appears and z moves to the next page. On
 * the last page, z closes the bar, unfreezes the player and clears FirstTimeSpeak, so the dialogue
 * never starts again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class talk_Start : MonoBehaviour
{
    public GameObject Player;
    public GameObject Button;

    public AudioSource Ascent;

    public Text TextBar;

    public bool FirstTimeSpeak=true;

    public float Frequency = 0.05f;
    /// <summary>
    /// Time of the next typed character. Starting at 1 means no typing happens before 1 s.
    /// </summary>
    private float Next = 1f;

    public string[] Content;

    private bool talkBegin;
    private bool talking;
    private bool talkingOver;
    private int i;
    private int pages;
    private string[] charactor;


    public void OnTriggerStay2D(Collider2D collision)
    {
        // Time.time counts from game start, so this can't begin before 9.5 s.
        if (talking == false && (Time.time)>9.5f && FirstTimeSpeak)
        {
            if (Player.GetComponent<Rigidbody2D>().velocity.magnitude <= 1)
            {
                TextBar.gameObject.SetActive(true);
                talkBegin = true;
                talking = true;
                talkingOver = false;
                MoveMent.freezing = true;
            }
        }

    }


    public void Start()
    {
        MoveMent.freezing= true;
        Player = GameObject.Find("Player");
        load_dialogue();
    }
    public void load_dialogue()
    {
        // Each char becomes its own string: "Hi" gives {"H", "i"}, and speak appends one element
        // per call.
        this.charactor = Content[0].Select(x => x.ToString()).ToArray();
    }
    void FixedUpdate()
    {

        // talkingOver stays true after the last page, so typing never resumes.
        if (Time.time > Next && talkBegin == true && !talkingOver)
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
            // as soon as each one finishes typing.
            if (Input.GetKey("z") && MoveMent.freezing == true)
            {
                // A single-page Content closes on the first z.
                if (pages == Content.Length - 1)
                {
                    FirstTimeSpeak = false;
                    this.TextBar.text = string.Empty;
                    i = 0;
                    pages = 0;
                    Button.SetActive(false);
                    TextBar.gameObject.SetActive(false);
                    talkBegin = false;
                    talking = false;
                    talkingOver = true;
                    MoveMent.freezing = false;
                    
                    // Resets charactor to the first page, so the fields match the starting state
                    // again.
                    load_dialogue();
                }
                else
                {
                    this.TextBar.text = string.Empty;
                    pages++;
                    this.charactor = Content[pages].Select(x => x.ToString()).ToArray();
                    i = 0;
                    Button.SetActive(false);
                }
            }
        }
        // Set on every call, including while waiting for z, so key checks also happen only every
        // Frequency seconds.
        Next = Time.time + Frequency;
    }
}
