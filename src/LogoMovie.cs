/*
 * Plays logo.mp4 full screen over a black camera background. It then fades through
 * TransitionScreen, which loads emptyScene while the screen is covered and then loads scene index
 * 1.
 */
using UnityEngine;

public class LogoMovie : MonoBehaviour
{

	Color backgroundColor;

	void Awake ()
	{
		backgroundColor = Color.black;
		Camera.main.backgroundColor = backgroundColor;
		StartCoroutine (Common.functionWithDelay (new SimpleFunction (loadVideo), 0.01f));
	}

	void loadVideo ()
	{
		Handheld.PlayFullScreenMovie ("logo.mp4", Color.white, FullScreenMovieControlMode.CancelOnInput);
		StartCoroutine (Common.functionWithDelay (new SimpleFunction (loadFirstScene), 0.01f));
	}

	void loadFirstScene ()
	{
		// Sets black as the starting colour to match the logo background, and white as the colour
		// to use once the fade has cleared.
		TransitionScreen.instance.setColor(backgroundColor);
		TransitionScreen.instance.setNextColor(Color.white);
		TransitionScreen.instance.appearTransition (new SimpleFunction (loadFirstScene2), true);
	}

	void loadFirstScene2 ()
	{
		Application.LoadLevel (1);
	}

}
