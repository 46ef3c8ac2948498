/*
 * Cross-fades background music through static state. fade_BGM stores a request in static fields,
 * and this component's Update then carries it out on BGMplayer. It lowers the volume by a fixed
 * step each frame until it reaches zero, switches to sets[index] and plays it, then raises the
 * volume by the same step back to the stored maximum. Start must have run first so that BGMplayer
 * is assigned.
 */
using UnityEngine;

public class ClipController : MonoBehaviour {
    public static AudioSource BGMplayer;
    private static float maxSound;
    public AudioClip[] sets;
    static private float[] fadeRequest = new float[2];
    static private bool startFade = false;
    private bool NewFade;

    
    public static void fade_BGM(int targetBGM_NO, float fade_time,float maximum_volume)
    {
        maxSound =maximum_volume;
        // The clip index is kept as a float so both values fit in one array, and Update casts it
        // back with (int).
        fadeRequest[0] = targetBGM_NO;
        fadeRequest[1] = fade_time;
        startFade = true;
    }
    // Use this for initialization
    void Start () {
        BGMplayer = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        if (startFade)
        {
            // The step is applied once per frame, so fade speed depends on frame rate: with a step
            // of 0.02 and a starting volume of 1, the fade-out takes 50 frames.
            BGMplayer.volume -= fadeRequest[1];
            // AudioSource clamps volume to the range 0 to 1, so repeated subtraction lands exactly
            // on zero instead of going negative.
            if (BGMplayer.volume == 0)
            {
                BGMplayer.clip = sets[(int)fadeRequest[0]];
                BGMplayer.Play();
                startFade = false;
                NewFade = true;
            }
        }else if (NewFade)
        {
            
            BGMplayer.volume += fadeRequest[1];
            if (BGMplayer.volume >= maxSound) 
            {
                startFade=false;
                NewFade=false;
            }
        }
    }
}
