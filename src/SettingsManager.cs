/*
 * Runs the sliding settings panel and its music toggle. Each frame, Update moves the panel by the
 * open and close flags, eases the toggle knob toward its on or off end, and judges a tracked music
 * touch once it is released. OpenSettings and CloseSettings only flip the flags and play sounds,
 * so the slide happens over later frames. Taps and swipes both end in ChangeMusic, which saves the
 * setting and starts or stops Music.instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour 
{
	public bool open;
	public bool close;
	public GameObject background;
	public GameObject radioButton;
	public Sprite backgroundGreen;
	public Sprite backgroundRed;

	public ChangeLanguage changeLanguageEN;
	public ChangeLanguage changeLanguageES;
	public ChangeLanguage changeLanguageZH;

	/// <summary>
	/// Start overwrites this from Conf.MUSIC_ENABLED.
	/// </summary>
	public bool musicDisabled = true;
	public float speedRadioButton = 1f;

	/// <summary>
	/// -1 means no finger is tracked, and checkFingerUp returns at once in that state.
	/// </summary>
	private int _musicFingerId;
	private Vector2 _musicTouchPos;
	private Vector2 _musicCurrentTouchPos;
	private const int SPEED = 240;

	void Awake()
	{
		_musicFingerId = -1;
	}
	
	// Use this for initialization
	void Start () 
	{
		musicDisabled = !Conf.MUSIC_ENABLED;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Move();
		MoveMusicButton();
		checkFingerUp();

		// While the panel is open, the back button goes through OpenSettings, which closes an open
		// panel.
		if(open && Common.clickBackButton())
			OpenSettings();
	}

	void Move()
	{
		if (open)
		{
			RectTransform rect =  GetComponent<RectTransform>();
			// Open slides x down toward 0 and close slides it up toward 163, at 240 units per
			// second. At 60 fps that is 4 units per frame, so a full slide takes about 0.68 s.
			rect.anchoredPosition = new Vector3(Mathf.Clamp(rect.anchoredPosition.x - (SPEED * Time.deltaTime), 0, 163), rect.localPosition.y, rect.localPosition.z);
		}

		if (close)
		{
			RectTransform rect =  GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector3(Mathf.Clamp(rect.anchoredPosition.x + (SPEED * Time.deltaTime), 0, 163), rect.localPosition.y, rect.localPosition.z);
		}
	}

	public void ResetGame()
	{
		AudioClip clickButton = Resources.Load<AudioClip>("General/IN");
		AudioSource.PlayClipAtPoint(clickButton, Vector3.zero);
		TreeHouseData.clearData();

		Conf.setCurrentGame(0, true);
		Flurry.logEvent("ClickReset");
	}

	public void OpenSettings()
	{
		if (open)
		{
			CloseSettings();
			return;
		}

		Flurry.logEvent("ClickSetttings");

		AudioClip clickButton = Resources.Load<AudioClip>("General/IN");
		AudioSource.PlayClipAtPoint(clickButton, Vector3.zero);
		// The two flags are set as a pair so Move never pushes the panel both ways at once.
		open = true;
		close= false;

		// Update the selection outline.
		if (Voices.lang.Equals("en"))
		{
			// Languages other than en, es and zh leave the outline where it was.
			changeLanguageEN.repositionSelectionImage();
		} 
		else if (Voices.lang.Equals("es"))
		{
			changeLanguageES.repositionSelectionImage();
		}
		else if (Voices.lang.Equals("zh"))
		{
			changeLanguageZH.repositionSelectionImage();
		}
	}

	public void CloseSettings()
	{
		AudioClip clickButton = Resources.Load<AudioClip>("General/BACK");
		AudioSource.PlayClipAtPoint(clickButton, Vector3.zero);
		close = true;
		open = false;
	}
	
	public void ChangeMusic()
	{
		musicDisabled = !musicDisabled;
		Flurry.logEvent("ClickMusic", new Dictionary<string, string>() {{"enabled", (!musicDisabled).ToString()}});

		PlayerPrefs.SetInt("MUSIC_DISABLED", musicDisabled ? 1 : 0);
		Conf.MUSIC_ENABLED = !musicDisabled;
		
		if (musicDisabled) 
		{
			Music.instance.stop();
		}
		else
		{
			Music.instance.play();
		}
	}

	public void MoveMusicButton()
	{
		if (musicDisabled)
		{
			RectTransform rect =  radioButton.GetComponent<RectTransform>();
			// The knob steps speedRadioButton units toward 30.8 when music is off or 41.8 when on.
			// With the default of 1, it crosses the 11-unit track in 11 frames.
			rect.anchoredPosition = new Vector2(Mathf.Clamp(rect.anchoredPosition.x - speedRadioButton, 30.8f, 41.8f), rect.anchoredPosition.y);
			background.GetComponent<Image>().sprite = backgroundRed;
		}
		else
		{
			RectTransform rect =  radioButton.GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(Mathf.Clamp(rect.anchoredPosition.x + speedRadioButton, 30.8f, 41.8f), rect.anchoredPosition.y);
			background.GetComponent<Image>().sprite = backgroundGreen;
		}
	}

	// ---------------------------------------------------------
	//	MUSIC SWIPE
	// ---------------------------------------------------------

	private void musicButtonTouch(int fingerID)
	{
		// Starts tracking a finger only if getFingerPosition does not report fingerUp for it,
		// storing its start point.
		bool fingerUp = false;
		Vector2 touchPos = TouchController.getFingerPosition(fingerID, out fingerUp);
		if(fingerUp)
			return;
		
		_musicFingerId = fingerID;
		_musicTouchPos = touchPos;
		_musicCurrentTouchPos = touchPos;
	}
	
	private void checkFingerUp()
	{
		if(_musicFingerId == -1)
			return;
		
		bool fingerUp = false;
		Vector2 touchPos = TouchController.getFingerPosition(_musicFingerId, out fingerUp);
		// When fingerUp is reported, the touch is treated as ended and the start-to-last drag is
		// judged.
		if(fingerUp)
		{
			_musicFingerId = -1;
			
			// Drag in world units from where the touch began to the last position stored while the
			// finger was still down. The release frame's own position is not used.
			Vector2 dir = Camera.main.ScreenToWorldPoint(new Vector3(_musicCurrentTouchPos.x, _musicCurrentTouchPos.y)) - Camera.main.ScreenToWorldPoint(new Vector3(_musicTouchPos.x, _musicTouchPos.y));
			
			// A drag shorter than 1.5 world units counts as a tap and toggles the music either
			// way.
			if(dir.magnitude < 1.5f)
			{
				ChangeMusic();
				return;
			}

			// A longer drag toggles only toward the other state: rightward turns music on and
			// leftward turns it off. A swipe in the current state's direction does nothing.
			if(musicDisabled)
			{
				if (dir.x > 0) 
				{
					ChangeMusic();
				}
			}
			else
			{
				if(dir.x < 0)
				{
					ChangeMusic();
				}
			}
		}
		else
		{
			_musicCurrentTouchPos = touchPos;
		}
	}
}
