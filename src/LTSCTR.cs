/*
 * Drives a full-screen black fade and picks which of four time-of-day scenery groups is shown.
 * Start schedules door at 2 s, which plays the door sound and calls Fading at 3 s. Fading freezes
 * player movement and starts Update's fade. Update's direction alternates with every call: the
 * first fade goes from black to clear, the next from clear to black, and so on. Set_Ground turns
 * on one scenery group and sets the matching clock sprite.
 */
using UnityEngine;
using UnityEngine.UI;


public class LTSCTR : MonoBehaviour {
    public Image FadeImage;
    public float fade_time;
    public bool startFading;
    /// <summary>
    /// Current alpha of FadeImage. It starts at 1, fully black, so the screen begins dark.
    /// </summary>
    private float FadeValue = 1;
    public GameObject noonSets;
    public GameObject duskSets;
    public GameObject nightSets;
    public GameObject midnightSets;
    /// <summary>
    /// Direction of the next fade. It flips when each fade ends, which is why successive Fading
    /// calls alternate between revealing and darkening.
    /// </summary>
    private bool fading_from_dark = true;
    public SpriteRenderer ClockSprite;
    public AudioSource doorturn;
    public Sprite AM6;
    public Sprite AM2;
    public Sprite PM5;
    public Sprite PM10;
    void FirstFade()
    {
        Fading();
    }
    public void door()
    {
        Invoke("FirstFade", 1);
        doorturn.Play();
    }
    /// <summary>
    /// Strings other than the four cases do nothing. Invoke finds the target method by its name
    /// string, so renaming the four methods below breaks these cases.
    /// </summary>
    public void Set_Ground(string time)
    {
        switch (time)
        {
            case ("noon"):
                Invoke("noon", 0);
                break;
            case ("dusk"):
                Invoke("dusk", 0);
                break;
            case ("night"):
                Invoke("night", 0);
                break;
            case ("midnight"):
                Invoke("midnight", 0);
                break;
        }
    }
    void noon()
    {
        noonSets.SetActive(true);
        duskSets.SetActive(false);
        nightSets.SetActive(false);
        midnightSets.SetActive(false);
        ClockSprite.sprite=AM6;
    }
    void dusk()
    {
        noonSets.SetActive(false);
        duskSets.SetActive(true);
        nightSets.SetActive(false);
        midnightSets.SetActive(false);
        ClockSprite.sprite = PM5;
    }
    void night()
    {
        noonSets.SetActive(false);
        duskSets.SetActive(false);
        nightSets.SetActive(true);
        midnightSets.SetActive(false);
        ClockSprite.sprite = PM10;
    }
    void midnight()
    {
        noonSets.SetActive(false);
        duskSets.SetActive(false);
        nightSets.SetActive(false);
        midnightSets.SetActive(true);
        ClockSprite.sprite = AM2;
    }
       /// <summary>
       /// Timing from the start of play: door runs at 2 s and the fade begins at 3 s.
       /// </summary>
       void Start () {
        Invoke("door", 2);
    }
    /// <summary>
    /// Sets the static MoveMent.freezing, and nothing in this class clears it, so the caller has to
    /// unfreeze the player.
    /// </summary>
    public void Fading()
    {
        MoveMent.freezing = true;
        startFading = true;
    }
    // Update is called once per frame
    void Update () {
        if (startFading)
        {
            if (fading_from_dark)
            {
                
                // The step is per frame: with fade_time 0.01 a fade takes about 100 frames.
                // FadeValue ends just below 0, which is where the following fade back to black
                // starts.
                if (FadeValue >= 0)
                {
                    FadeImage.color = new Color(0, 0, 0, FadeValue);
                    FadeValue -= fade_time;
                }
                else
                {
                    fading_from_dark = false;
                    startFading = false;

                }
                
            }
            else if(!fading_from_dark)
            {
                // Mirrors the fade-out and stops once FadeValue passes 1, leaving it just above 1
                // for the next reveal.
                if (FadeValue <= 1)
                {
                    FadeImage.color = new Color(0, 0, 0, FadeValue);
                    FadeValue += fade_time;
                    
                }
                else
                {
                    fading_from_dark = true;
                    startFading = false;
                }
            }
        }
        
	}
}
