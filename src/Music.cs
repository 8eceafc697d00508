/*
 * Keeps one music player alive across scene loads and plays it only when Conf.MUSIC_ENABLED is
 * set. stop starts a two-second linear fade, Update lowers the volume each frame and stops
 * playback at zero, and play cancels any fade and restores full volume.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
	public static Music instance;
	private void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(instance.gameObject);
			transform.parent = null;
		}
		else
		{
			// A duplicate in a later scene removes itself so the first player keeps playing
			// uninterrupted.
			Destroy(this.gameObject);
		}
	}
	// Use this for initialization
	void Start ()
	{
		if(Conf.MUSIC_ENABLED)
		{
			gameObject.audio.Play();
		}
	}
	private const float TIME_FADE_OUT = 2f;
	
	private bool _fadeOut = false;
	private float _time = 0f;
	
	public void stop()
	{
		if(!audio.isPlaying)
			return;
			
		_fadeOut = true;
		_time = TIME_FADE_OUT;
	}
	
	public void play()
	{
		if(Conf.MUSIC_ENABLED == false)
			return;
			
		_fadeOut = false;
		audio.volume = 1f;
		
		if(audio.isPlaying)
			return;
			
		audio.time = 0f;
		audio.Play();
	}
	
	void Update()
	{
		if(_fadeOut == false)
			return;
			
		_time -= Time.deltaTime;
		
		// With 0.5 seconds left, the volume is 0.5 / 2 = 0.25.
		audio.volume = _time / TIME_FADE_OUT;
		
		if(_time <= 0f)
		{
			audio.Stop();
			_fadeOut = false;
		}
	}
	
	private void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
	
	public void turnOnOff(bool enable)
	{
		if(enable && Conf.MUSIC_ENABLED)
		{
			if(audio.isPlaying)
				return;
				
			audio.Play();
		}
		else
		{
			// Stops at once, without the fade.
			audio.Stop();
		}
	}
}
