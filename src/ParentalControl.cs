using UnityEngine;

/// <summary>
/// A grown-ups' check drawn with IMGUI before leaving the game: pick the bear among written animal
/// names, or the result of a small sum. A right answer sends correctMessage to the listener; a
/// wrong one or closing sends incorrectMessage. Either way it then removes itself.
/// </summary>
public class ParentalControl : MonoBehaviour {

	private const int NUM_ANSWERS = 4;
	private static readonly string[] OTHER_ANIMAL_KEYS = { "parentalCat", "parentalDog", "parentalCow" };

	private GameObject listener;
	private string correctMessage;
	private string incorrectMessage;

	private string question;
	private string[] answerTexts;

	/// Screen rects (GUI coordinates, y down) of the answers and of the close button.
	public Rect[] answerRects;
	public int rightAnswer;
	public Rect closeRect;
	private Rect panelRect;
	private Rect questionRect;

	private GUIStyle backgroundStyle;
	private GUIStyle panelStyle;
	private GUIStyle textStyle;
	private GUIStyle buttonStyle;

	public static void inicialize(GameObject listener, string correctMessage, string incorrectMessage, bool showAnimals) {
		ParentalControl control = new GameObject("ParentalControl").AddComponent<ParentalControl>();
		control.listener = listener;
		control.correctMessage = correctMessage;
		control.incorrectMessage = incorrectMessage;
		control.init(showAnimals);
		// Scene buttons stay off while the check is shown, so no answer reaches a world under it.
		if (MultiTouchButtonController.instance) {
			MultiTouchButtonController.instance.enabled = false;
		}
	}

	private void init(bool showAnimals) {
		rightAnswer = Random.Range(0, NUM_ANSWERS);
		answerTexts = new string[NUM_ANSWERS];
		if (showAnimals) {
			question = Lang.getText("parentalBears");
			int other = 0;
			for (int i = 0; i < NUM_ANSWERS; ++i) {
				answerTexts[i] = Lang.getText(i == rightAnswer ? "parentalBear" : OTHER_ANIMAL_KEYS[other++]);
			}
		} else {
			int a = Random.Range(2, 10);
			int b = Random.Range(2, 10);
			question = Lang.getText("parentalSum") + " " + a + " + " + b + " = ?";
			// Consecutive numbers in order, the sum at rightAnswer; all of them above 0.
			for (int i = 0; i < NUM_ANSWERS; ++i) {
				answerTexts[i] = (a + b + i - rightAnswer).ToString();
			}
		}

		float width = Screen.width * 0.7f;
		float height = Screen.height * 0.6f;
		panelRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
		questionRect = new Rect(panelRect.x + width * 0.05f, panelRect.y + height * 0.1f, width * 0.8f, height * 0.3f);
		closeRect = new Rect(panelRect.x + width * 0.88f, panelRect.y + height * 0.04f, width * 0.09f, height * 0.15f);
		answerRects = new Rect[NUM_ANSWERS];
		float answerWidth = width * 0.9f / NUM_ANSWERS;
		for (int i = 0; i < NUM_ANSWERS; ++i) {
			answerRects[i] = new Rect(panelRect.x + width * 0.05f + i * answerWidth + answerWidth * 0.05f, panelRect.y + height * 0.5f, answerWidth * 0.9f, height * 0.35f);
		}

		backgroundStyle = plainStyle(new Color(0.5f, 0.5f, 0.5f, 0.5f), 0);
		panelStyle = plainStyle(Color.white, 0);
		textStyle = plainStyle(Color.clear, (int)(width / 25));
		buttonStyle = plainStyle(Color.gray, (int)(width / 20));
	}

	/// A style of one plain colour with the bold font; the padlock's popup uses it too.
	public static GUIStyle plainStyle(Color color, int fontSize) {
		GUIStyle style = new GUIStyle();
		style.normal.background = UtilTexture.makeTexture(color, 1, 1);
		style.font = Lang.boldFont;
		style.fontSize = fontSize;
		return style;
	}

	void OnGUI() {
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "", backgroundStyle);
		GUI.Label(panelRect, "", panelStyle);
		GUI.Label(questionRect, question, textStyle);
		for (int i = 0; i < NUM_ANSWERS; ++i) {
			if (GUI.Button(answerRects[i], answerTexts[i], buttonStyle)) {
				answer(i == rightAnswer);
			}
		}
		if (GUI.Button(closeRect, "X", buttonStyle)) {
			answer(false);
		}
	}

	private void answer(bool right) {
		if (MultiTouchButtonController.instance) {
			MultiTouchButtonController.instance.enabled = true;
		}
		listener.SendMessage(right ? correctMessage : incorrectMessage);
		Destroy(gameObject);
	}
}
