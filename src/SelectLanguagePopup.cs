using UnityEngine;

/// <summary>
/// First-run voice language picker drawn with IMGUI, with sizes taken from the screen width and its
/// physical size.
/// </summary>
public class SelectLanguagePopup : MonoBehaviour {

	/// Style para poner el titulo. Solo se puede hacer una llamada.
	public GUIStyle guiStyleTitle;

	/// Estilo por defecto
	public GUIStyle defaultStyle;

	/// Rectángulo global
	private Rect rect;

	/// Titulo que se pinta como pop-up
	private string textTitle;

	/// Rectángulo donde se alojará el título
	private Rect titleRect;

	/// Rectángulo superior que debe estar con color de fondo
	private Rect topRect;
	/// Rectangulo inferior de color blanco. si alguna vez fuera distinto, cambiar esta variable
	private Rect downRect;

	/// Boton de cierre en el rect superior
	private Rect closeRect;

	/// Estilo vació para poner el background negro alpha
	private GUIStyle backgroundStyle;

	/// Color del background, con transparencia.
	private Color backgroundColor;

	// Textura del boton de cerrado
	public Texture2D closeTexture;

	// Inicializador para que no se pueda cerrar hasta que no se pinte por primera vez
	private bool start = false;

	public int depth;

	private GUIStyle topStyle;
	private GUIStyle downStyle;

	public Rect[] testRect;

	private int selectedFlag = -1;

	private Rect[] flagRects;
	public Texture2D[] flagTextures;
	public GUIStyle flagStyle;

	private Rect[] selectedFlagRect;
	public Texture2D selectedTexture;

	void Awake() {

		//load pop_up si no existe pone por defecto el color negro
		if (Common.generalColor == Color.clear)
			Common.generalColor = Color.black;

		// Inicializa los rectangulo donde se colocara el popUp
		float widthInches = Screen.width/((Screen.dpi!=0)?Screen.dpi:200);//anchura de la pantalla en pulgadas
		float size = 3 / widthInches;
		//max
		if(size > 0.9f) size = 0.9f;
		//minSize
		if(size < 0.35f) size = 0.35f;
		size *= Screen.width;


		float ancho = size;
		// Height keeps the 912:459 aspect of the base texture that all the layout values refer to.
		float alto = ancho * 459/912;//es la medida en tamaño de la textura que es la base para todas, ya que todo está hecho en referencia a la textura.
		float posX = (Screen.width - ancho)/2;
		float posY = (Screen.height - alto)/2;

		rect = new Rect(posX, posY, ancho, alto );
		// ponemos la font y su tamaño y coge el titulo
		guiStyleTitle.font = Lang.boldFont;
		guiStyleTitle.fontSize = (int)( ancho/20 );
		textTitle = Lang.getText("languagePopUp").ToUpperInvariant();

		// Relative rects are scaled by the width only, so their y and height fractions are in
		// width units too.
		titleRect =  multi(new Rect(0.03f, 0.01f, 0.81f, 0.18f),rect.width);
		topRect =			new Rect(0, 0, 1*rect.width, 0.36f*rect.height );

		downRect =			new Rect(0, 0.36f*rect.height, 1*rect.width, 0.64f*rect.height );

		//close rect
		closeRect =			multi(new Rect( 0.87f, 0.055f, 0.095f, 0.095f), rect.width);

		//construimos el estilo vació para el background
		backgroundStyle = new GUIStyle();
		backgroundStyle.normal.background = UtilTexture.makeTexture(Color.white, 1, 1);

		// damos la posicion los rectangulos
		if (Voices.instance.portuguese) {
			// With Portuguese there are four flags; otherwise there are three, spread wider. The
			// array index is used as the VoicesLang value, so the flag order must match the enum.
			flagRects = new Rect[4];

			flagRects[0] =		multi(new Rect(0.065f, 0.28f, 0.18f, 0.121f), rect.width);

			flagRects[1] =		multi(new Rect(0.295f, 0.28f, 0.18f, 0.121f), rect.width);

			flagRects[2] =		multi(new Rect(0.525f, 0.28f, 0.18f, 0.121f), rect.width);

			flagRects[3] =		multi(new Rect(0.755f, 0.28f, 0.18f, 0.121f), rect.width);
		} else {
			flagRects = new Rect[3];

			flagRects[0] =		multi(new Rect(0.12f, 0.28f, 0.18f, 0.121f), rect.width);

			flagRects[1] =		multi(new Rect(0.411f, 0.28f, 0.18f, 0.121f), rect.width);

			flagRects[2] =		multi(new Rect(0.705f, 0.28f, 0.18f, 0.121f), rect.width);
		}

		//creamos los rectangulos con el steps menos para marcar cual esta seleccionado
		selectedFlagRect = new Rect[flagRects.Length];
		for (int i = 0; i < flagRects.Length; ++i) {
			selectedFlagRect[i] = flagRects[i];
			// Each highlight rect grows 18% of the flag width, split on both sides, so it stays
			// centred on the flag.
			float grow = flagRects[i].width * 0.18f;
			selectedFlagRect[i] = flagRects[i];
			selectedFlagRect[i].x -= grow / 2;
			selectedFlagRect[i].width += grow;
			
			selectedFlagRect[i].y -= grow / 2;
			selectedFlagRect[i].height += grow;
		}

		//  Estilo del top con corners arredondeadas
		topStyle = new GUIStyle();
		// A 32 px corner texture is used on screens wider than 1200 px, otherwise 16 px.
		string sizeImage = Screen.width > 1200 ? "32" : "16";
		topStyle.normal.background = Resources.Load<Texture2D>("RoundedCorners/topRounded" + sizeImage);
		// A border of half the texture width keeps the corners fixed as the panel stretches.
		topStyle.border.left = topStyle.border.right = topStyle.border.top = topStyle.border.bottom = topStyle.normal.background.width / 2;

		//styleDown con corners redondeadas
		downStyle = new GUIStyle();
		//El tamaño de las imagenes está hecho para que solo haya una sobrecarga al hacer un background cualquiera mientras la redondez sea igual.
		downStyle.normal.background = Resources.Load<Texture2D>("RoundedCorners/downRounded" + sizeImage);
		downStyle.border.left = downStyle.border.right = downStyle.border.top = downStyle.border.bottom = downStyle.normal.background.width / 2;

		// Inicializamos el color del background
		Color tmpColor = Color.gray;
		tmpColor.a = 0.5f;
		backgroundColor = tmpColor;

		//en el update el setail si no lo volvía a coger y la posición se perdía
		Vector3 pos = Vector3.zero;
		pos.z = Camera.main.transform.position.z + 1;
		transform.position = pos;
	}

	void Start() {
		// Scene button input is turned off while the popup is open and turned back on in
		// OnDestroy.
		MultiTouchButtonController.instance.enabled = false;

	}

	void OnGUI() {
		GUI.depth = depth;
		GUI.backgroundColor = backgroundColor;
		// pintamos un background negro/gris
		GUI.Label(
			new Rect(0,0,Screen.width,Screen.height),"",	//originX, originY, screenWidth, screenHeight, "", style
			backgroundStyle
			);
		// Inicializamos el area que deberá estar contenido el boton
		GUILayout.BeginArea(new Rect(rect.x, rect.y, rect.width, rect.height));
		GUI.backgroundColor = Common.generalColor;

		// Dibuja la parte superior colocando en ella en primer lugar el titulo y en segundo el boton de cerrado
		GUI.Label(
			topRect,"",		//destRect ,"text",		//destRect = rect where it's gonna be drawn
			topStyle);
		GUI.backgroundColor = Color.white;
		// Dibuja la parte inferior
		GUI.Label(downRect,"",downStyle);
		// Se posiciona el titulo
		GUI.Label(titleRect,textTitle,guiStyleTitle);
		if (GUI.Button(closeRect, closeTexture, defaultStyle)) {
			closeButton();
		}

		// DIbuja la bandera que hemos pulsado antes de forma escalada con respecto a su propio tamaño
		if (selectedFlag >= 0)
			GUI.DrawTexture(selectedFlagRect[selectedFlag], selectedTexture);

		for (int i = 0; i < flagRects.Length; ++i) {
			// The clickable area is the enlarged rect, so the click target is bigger than the
			// drawn flag.
			if (GUI.Button(selectedFlagRect[i], "", flagStyle))
				clickFlag(i);
			GUI.DrawTexture(flagRects[i], flagTextures[i]);
		}


		GUILayout.EndArea();

	}

	/// funcion auxiliar para pasar de rects de valores entre 0 y 1 a rects de valores absolutos pasándole el factor por el que multiplica
	private static Rect multi(Rect rect, float factor) {
		return new Rect(rect.x * factor, rect.y * factor, rect.width * factor, rect.height * factor );

	}

	/// Pasa el color del link a Hexadecimal para poder meterlo en el método del texto
	private string ColorToHex( Color32 color ) {
		// Gives six lowercase hex digits with no alpha, e.g. red becomes "ff0000".
		string hex = color.r.ToString("x2") + color.g.ToString("x2") + color.b.ToString("x2");
		return hex;
	}

	private void clickFlag(int numFlag) {
		selectedFlag = numFlag;
		// The log value is the enum name for the index of the flag that was clicked.
		Flurry.logEvent("VoicePopup", new System.Collections.Generic.Dictionary<string, string>(){{"language",((Voices.VoicesLang)selectedFlag).ToString()}});
		close();
	}

	private void closeButton() {
		Flurry.logEvent("VoicePopup", new System.Collections.Generic.Dictionary<string, string>(){{"language","default"}});
		close ();
	}

	private void close() {
		// When the popup is closed with no flag picked, selectedFlag is -1, and setLang treats
		// that as out of range and uses the default language.
		Voices.setLang((Voices.VoicesLang)selectedFlag);
		Destroy(this.gameObject);
	}

	/// Cambia el idioma con el que muestra el popup haciendo uso de lang.
	/// <see cref="Lang"/> 
	private void languageChanged() {
		textTitle = Lang.getText("languagePopUp").ToUpperInvariant();
	}

	void OnDestroy() {
		// The controller may already be destroyed when the scene is torn down.
		if (MultiTouchButtonController.instance)
			MultiTouchButtonController.instance.enabled = true;
	}
}
