/*
 * Plays the spoken lines of the game and chains follow-up lines with `Common.functionWithDelay`,
 * timed by each clip's length. The animal, instrument and gender come from `Game1Controller`
 * through `TakeVars`, which the controller calls every round. `wantInstrumentVoice` asks for the
 * current instrument and restarts the idle counter in `Game1AFKVoices` when it ends. The praise
 * lines and some reactions to wrong takes are followed by `instrumentVoice` for the current
 * instrument.
 */
using UnityEngine;

public class Game1Voices : MonoBehaviour {

    public static Game1Voices instance;
	
	
	private EGender gender;
    private EAnimals animal = EAnimals.billy;
    private EGame1Instrument instrument = EGame1Instrument.flauta;
	

	void Awake () {
	    instance = this;
	}		

    /// <summary>
    /// These copies are stale until this method runs, so the controller must assign `instrument`
    /// before calling it.
    /// </summary>
    public void TakeVars() {
        animal = Game1Controller.instance.currentAnimal;
        instrument = Game1Controller.instance.instrument;
		gender = Game1Controller.instance.gender;
    }

    public void Start() {
        TakeVars();

        
    }

    public void introVoice(SimpleFunction callback)
    {
        UtilSound.GameSound gameSound;
        AudioClip clip = getIntroVoiceClip();

        // In the morning an extra clip is queued before the animal's clip, and the callback waits
        // for the combined `gameSound.length`.
        if (FoggyChange.GetStateOfDay() == EStateOfDay.Morning)
        {
            gameSound = new UtilSound.GameSound(new AudioClip[] { Voices.loadVoice("25"), clip }, SoundPriority.PRIORITY_VOICE, 1);
        }
        else
        {
            gameSound = new UtilSound.GameSound(new AudioClip[] { clip }, SoundPriority.PRIORITY_VOICE, 1);
        }
        UtilSound.instance.playSound(gameSound);
        StartCoroutine(Common.functionWithDelay(callback, gameSound.length));
    }

    private AudioClip getIntroVoiceClip()
    {
        AudioClip clip = null;

        switch (animal) {
            case EAnimals.cowy:
                clip = Voices.loadVoice("7");
                break;
            case EAnimals.lisa:
                clip = Voices.loadVoice("8");
                break;
            case EAnimals.billy:
                clip = Voices.loadVoice("9");
                break;
        }
        return clip;
    }

    /// <summary>
    /// The wrapper exists because the delayed-call helper takes a parameterless function.
    /// </summary>
    public void wantInstrumentVoiceWrapper()
    {
        wantInstrumentVoice();
    }

    public void animalIntroVoice()
    {
        AudioClip clip = null;
		
		switch (animal) {
			case EAnimals.cowy:
				clip = Voices.loadVoice("7");
				break;
			case EAnimals.lisa:
				clip = Voices.loadVoice("8");
				break;
			case EAnimals.billy:
				clip = Voices.loadVoice("9");
				break;
		}
		UtilSound.instance.playSound (clip, 2);
		
		// The instrument request follows once the animal clip ends.
		StartCoroutine(Common.functionWithDelay(wantInstrumentVoiceWrapper, clip.length));
	}

    public AudioClip wantInstrumentVoice(int priority = 0)
    {
        AudioClip clip = null;
        // The flute line plays at base priority 9 and the other instruments at 8. Each is raised
        // by `priority`, for example 8 + 2 = 10.
        switch (instrument)
        {
            case EGame1Instrument.flauta:
                clip = UtilSound.PlayVoice("13", 9 + priority);
                break;
            case EGame1Instrument.guitarra:
                clip = Util.PlayGenderVoice(gender, "14b", "14", 8 + priority);
                break;
            case EGame1Instrument.bateria:
                clip = Util.PlayGenderVoice(gender, "15b", "15", 8 + priority);
                break;
            case EGame1Instrument.violin:
                clip = Util.PlayGenderVoice(gender, "16b", "16", 8 + priority);
                break;
            case EGame1Instrument.piano:
                clip = Util.PlayGenderVoice(gender, "17b", "17", 8 + priority);
                break;
        }

        // Each request restarts idle counting after the clip, so the prompts measure silence from
        // the end of this line.
        StartCoroutine(Common.functionWithDelay(Game1AFKVoices.startCounting, clip.length));

        return clip;
	}

    public void instrumentVoiceWrapper()
    {
        instrumentVoice(8);
    }

    public AudioClip instrumentVoice(int priority = 8)
    {
        AudioClip clip = null;
        switch (instrument)
        {
            case EGame1Instrument.piano:
                clip = UtilSound.PlayVoice("18", priority);
                break;
            case EGame1Instrument.guitarra:
                clip = UtilSound.PlayVoice("19", priority);
                break;
            case EGame1Instrument.flauta:
                clip = UtilSound.PlayVoice("20", priority);
                break;
            case EGame1Instrument.bateria:
                clip = UtilSound.PlayVoice("21", priority);
                break;
            case EGame1Instrument.violin:
                clip = UtilSound.PlayVoice("22", priority);
                break;
        }
        return clip;
	}

	public void correctVoice1()
	{
		AudioClip clip = UtilSound.PlayVoice ("83", 9);
		
		// An extra 0.1 s gap separates the praise from the instrument line.
		StartCoroutine(Common.functionWithDelay(instrumentVoiceWrapper, clip.length + 0.1f));
	}

	public void correctVoice2()
	{
		AudioClip clip = UtilSound.PlayVoice ("82", 9);
		
		StartCoroutine(Common.functionWithDelay(instrumentVoiceWrapper, (clip.length + 0.1f)));
	}

	public void correctVoice3()
	{
		AudioClip clip = UtilSound.PlayVoice ("83b", 9);
		
		StartCoroutine(Common.functionWithDelay(instrumentVoiceWrapper, (clip.length + 0.1f)));
	}

	public void finalCorrect ()
	{
		UtilSound.PlayVoice ("83", 9);
	}

	public void noCorrectVoice1 ()
	{
		
		// The clip depends on gender: the first id for `EGender.boy`, the second for any other
		// value.
		AudioClip clip = UtilSound.PlayVoice (gender == EGender.boy ? "79" : "80", 9);
		
		StartCoroutine(Common.functionWithDelay(wantInstrumentVoiceWrapper, (clip.length)));
	}

	public void noCorrectVoice2 ()
	{
		AudioClip clip = UtilSound.PlayVoice (gender == EGender.boy ? "79" : "80", 9);
		
		// On the second wrong attempt two reactions play back to back, then the instrument line.
		StartCoroutine(Common.functionWithDelay(noCorrectVoice2next, (clip.length)));
	}

	public void noCorrectVoice2next ()
	{
		AudioClip clip = UtilSound.PlayVoice (gender == EGender.boy ? "78" : "77", 9);
		
		StartCoroutine(Common.functionWithDelay(instrumentVoiceWrapper, (clip.length)));
	}

	public void noCorrectVoice3 ()
	{
		AudioClip clip = UtilSound.PlayVoice ("84", 9);
		
		// The third wrong attempt ends after "81" with no further line scheduled.
		StartCoroutine(Common.functionWithDelay(noCorrectVoice3next, (clip.length)));
	}

	public void noCorrectVoice3next()
	{
		UtilSound.PlayVoice ("81", 9);
	}
	
	void OnDestroy()
	{
		// Clearing the static reference keeps other classes from reaching a destroyed object.
		instance = null;
	}

}
