/*
 * Plays escalating spoken prompts when the player stays idle during a round. While `counting` is
 * set, each frame adds elapsed time, compares it with the delay for the current stage, and resets
 * the timer while the mouse button is held. When a stage's delay passes, counting stops, that
 * stage's voice plays, the stage advances, and counting restarts once the clip ends. Other classes
 * call `startCounting`, `stopCounting` and `UpdateState` through the static `instance` set in
 * `Awake`.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game1AFKVoices : MonoBehaviour
{
    /// <summary>
    /// Prompt stages run from one to four and wrap back to one, so idling cycles through all four
    /// voice lines.
    /// </summary>
    private enum StateAFK
    {
        one = 1,
        two,
        three,
        four
    }

    public static Game1AFKVoices instance;

    private StateAFK currentAFK = StateAFK.one;

    public bool counting;
    private float currentTime;
    /// <summary>
    /// Idle seconds needed before each stage's prompt plays. Every stage has an entry, so the
    /// lookup in `checkTimeAFK` always finds one.
    /// </summary>
    private Dictionary<StateAFK, float> delay = new Dictionary<StateAFK, float>()
    {
        { StateAFK.one, 6.0f },
        { StateAFK.two, 8.0f },
        { StateAFK.three, 10.0f },
        { StateAFK.four,12.0f }
    };

    private void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    public void Update()
    {
        // The checks run in order: advance time, possibly fire a prompt, then let a held click
        // wipe the time just counted.
        if (counting)
        {
            countTime();
            checkTimeAFK();
            checkEvents();
        }
    }

    public static void startCounting()
    {
        // The timer is cleared before counting resumes, so each prompt waits its full delay from
        // this call.
        instance.resetCounter();
        instance.counting = true;
    }

    public static void stopCounting()
    {
        instance.counting = false;
    }

    private void resetCounter()
    {
        currentTime = 0.0f;
    }

    private void countTime()
    {
        currentTime += Time.deltaTime;
    }

    private void checkTimeAFK()
    {
        // For example, in stage two the prompt fires on the first frame where `currentTime` goes
        // past 8 seconds.
        float d;
        delay.TryGetValue(currentAFK, out d);
        if (currentTime > d) {
            runAFK();
        }
    }

    private void runAFK()
    {
        // Counting is stopped first, so the timer cannot trigger again while the prompt is
        // playing.
        stopCounting();
        AudioClip clip = playAFK();
        // The stage advances before the restart is scheduled, so the next prompt uses the next,
        // longer delay.
        nextAFK();
        // Counting resumes only after the clip's length has passed, so the idle time is measured
        // from the end of the prompt.
        StartCoroutine(Common.functionWithDelay(startCounting, clip.length));
    }

    private AudioClip playAFK()
    {
        AudioClip clip = null;
        switch (currentAFK) { 
            case StateAFK.one: 
                clip = Game1Voices.instance.wantInstrumentVoice(0);
                break;
            case StateAFK.two:
                clip = UtilSound.PlayVoice("10", 0);
                break;
            case StateAFK.three:
                // The line chosen depends on which side holds the correct instrument this round.
                clip = UtilSound.PlayVoice(Game1Controller.instance.correctIsRight ? "11" : "12", 0);
                break;
            case StateAFK.four:
                clip = Game1Voices.instance.instrumentVoice(0);
                break;
        }
        return clip;
    }

    private void nextAFK()
    {
        switch (currentAFK)
        {
            case StateAFK.one:
                currentAFK = StateAFK.two;
                break;
            case StateAFK.two:
                currentAFK = StateAFK.three;
                break;
            case StateAFK.three:
                currentAFK = StateAFK.four;
                break;
            case StateAFK.four:
                currentAFK = StateAFK.one;
                break;
            
        }
    }

    public static void UpdateState()
    {
        instance.currentAFK = StateAFK.one;
    }

    private void checkEvents()
    {
        if (Input.GetMouseButton(0))
        {
            // A held button resets the timer on every frame it is down, not just once per press.
            resetCounter();
        }
    }
}
