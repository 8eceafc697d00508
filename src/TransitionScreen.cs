using UnityEngine;

public class TransitionScreen : MonoBehaviour
{

	/// <summary>
	/// Seconds for a full fade from alpha 0 to 1 or back; at 60 fps each frame adds about 0.0167 /
	/// 0.8, about 0.021.
	/// </summary>
	public const float TRANSITION_TIME = 0.8f;

	private SimpleFunction _funcion;
	private SimpleFunction _fixedFunction;

	public static TransitionScreen instance;
	private bool _animating;

	/// <summary>
	/// Appearing fades in, the intermediate step runs the queued work, and hiding fades back out.
	/// </summary>
	private EStateTransition _estado = EStateTransition.eAppearing;
	public enum EStateTransition
	{
		eAppearing,
		eIntermediateStep,
		eHidding
	}

	private float _alpha;

	private Rect screenRect;
	private Texture2D texture;

	private Color _color;

	private Color _nextColor;

	//
	// Esta parte puede parecer muy redundada, pero necesitamos evitar perder la llamada
	// simpleTransition(), que debe ser estatica para poder ser llamada desde un fade
	// Las variables y la funcion estatica existen para los casos en los que la transicion
	// no existe y estamos en el cambio de escena cuando ya ha desaparecido el objeto donde
	// estaba el componente de esta clase
	//
	static string defaultScene;

	//
	// Inicializa las variables, especialmente el _color, que porta informacion del alpha
	// hay que tener en cuenta tambien que la transicion instance se guarda en dontDestroyOnLoad
	// por lo que es obligatorio buscar la instancia en OnLevelLoaded
	//
	void Awake ()
	{
		// The first instance survives scene loads and starts hidden at alpha 0; later copies
		// destroy themselves before reaching the colour setup below.
		if (instance == null) {
			instance = this;
			loadPosition ();
			UtilTexture.changeRenderAlpha (gameObject, 0);
			gameObject.SetActive (false);
			DontDestroyOnLoad (this);
			transform.parent = null;

		} else {
			Destroy (gameObject);
			return;	//Important!! along this, it's not executed below code
		}
		_animating = false;
		_nextColor = _color = Color.white;
		_color.a = 0;

	}

	// cambia el alpha del gameObject a 0, crea un Rect del tamaño de la pantalla y una textura blanca
	void Start ()
	{
		UtilTexture.changeSpriteRenderAlpha(gameObject, 0);
		// Screen size is read once here, so the overlay keeps the size it had at start.
		screenRect = new Rect (0, 0, Screen.width, Screen.height); //pintar en toda la pantalla
		texture = UtilTexture.makeTexture (Color.white, 1, 1);				// con esta textura
	}

	//
	// El update aumenta el alpha segun el tiempo y cambia el _alpha para poner el _color del alpha
	// Cuando llega a su fin llama a las funciones correspondiente de animacion
	//
	void Update ()
	{
		if (!_animating)
			return;
		
		// While a fixed function has loaded a scene, each frame retries the intermediate step
		// until it moves to hiding.
		if (_estado == EStateTransition.eIntermediateStep) {
			intermediateStep ();
			return;
		}

		// Keeps the overlay one unit in front of the main camera, which can change after a scene
		// load.
		loadPosition ();

		updateChangeBackgroundAlpha (_estado == EStateTransition.eAppearing);
	}

	void updateChangeBackgroundAlpha(bool increment) {
		// Increase alpha from 0 to 1 in desired transition time
		float deltaTime = Time.deltaTime < 0.1f ? Time.deltaTime : 0.1f;

		_alpha += (increment ? deltaTime : -deltaTime) / TRANSITION_TIME;
		
		UtilTexture.changeSpriteRenderAlpha(gameObject, _alpha); // change alpha
		
		// Alpha can overshoot past 0 or 1 by up to one step before the finish call.
		if (!increment && _alpha <= 0) { //When the hide animation is complete
			finishHide ();
			
		} else if (increment && _alpha >= 1) { // When the appear animation is complete
			finishAppear ();
		}
		
		_color.a = _alpha; //Update color  us in onGUI
	}

	/// <summary>
	/// Se llama a esta funcion cuando queramos hacer una transicion, ejemplo el LevelManager.
	/// </summary>
	/// <param name='funcion'>
	/// Puntero que apunta a la funcion que queremos llamar
	/// </param>
	/// <param name='loadEmptyScene'>
	/// Cuando esta activado llamamos a una funcion que pone el Application.LoadLevel a la escena vacia(emptyScene)
	/// </param>
	public void appearTransition(SimpleFunction funcion, bool loadEmptyScene) {
		// With loadEmptyScene, the empty scene loads first while the screen is fully covered, then
		// the given function runs on the next frame.
		if (loadEmptyScene)
			appearTransition (new SimpleFunction (funcionLoadEmptyScene), funcion);
		else
			appearTransition (null, funcion);
	}

	//
	// Realiza la transicion mostrando el alpha un color solido por tiempo indefinido
	// Recibe como parametro la funciona a realizar cuando haya alcanzado el color solido
	//
	public void appearTransition (SimpleFunction fixedFunction, SimpleFunction function)
	{
		// A request made while a fade is running is ignored, not queued.
		if (_animating)
			return;
		_animating = true;
		_funcion = function;
		_fixedFunction = fixedFunction;
		_estado = EStateTransition.eAppearing;
		_alpha = 0;
		_color.a = _alpha;
		gameObject.SetActive (true);
	}

	private void loadPosition() {
		// Needs a camera tagged MainCamera in the current scene.
		Vector3 pos = Camera.main.transform.localPosition;
		++pos.z;
		transform.localPosition = pos;
	}

	// Cambia el alpha a 1 y si existiera la funcion fija la ejecuta y ajusta el punto a intermedio
	void finishAppear ()
	{
		UtilTexture.changeRenderAlpha(gameObject, 1);
		
		// The fixed function runs first and the main function is left for the next Update, so work
		// like a scene load gets a frame to take effect.
		if (_fixedFunction != null) {
			_fixedFunction ();
			_estado = EStateTransition.eIntermediateStep;
		} else {
			intermediateStep ();
		}
	}

	private void funcionLoadEmptyScene() {
		Application.LoadLevel("emptyScene");
		Resources.UnloadUnusedAssets();
	}

	//
	// Ejecuta la funcion que hace la transicion y cambia el estado a hidding
	//
	void intermediateStep ()
	{
		// _funcion must be set; a null function here throws.
		_funcion ();
		_estado = EStateTransition.eHidding;
	}

	//
	// Oculta el game Object que lleva este componente, cambia el animating a falso y asigna el color
	//
	void finishHide ()
	{
		_animating = false;
		// _nextColor always has alpha 0, so the overlay is invisible until the next transition
		// sets alpha.
		_color = _nextColor;
		gameObject.SetActive (false);
	}

	// en blanco por si hay clicks erraticos
	void backgroundTouch() {
	}

	public void setColor(Color color) {
		_color = color;
		// Keeps the current alpha so a colour change in mid-fade doesn't cause a jump.
		_color.a = _alpha;
		setNextColor(color);

	}

	public void setNextColor(Color color) {
		_nextColor = color;
		_nextColor.a = 0;
	}

	//
	// Aplica el _color de la Gui, el depth y x,y,w,h en general lo mismo que screenRect y le aplica la textura creada
	//
	void OnGUI ()
	{
		GUI.color = _color;
		// A low depth draws this texture above IMGUI controls that use higher depths.
		GUI.depth = -500;
		GUI.DrawTexture (screenRect, texture);
	}

	//
	// Esta funcion estatica es la llamada cuando realizamos la transicion y este objeto no existe
	// se establece la variable global y se realiza la transicion, si esta fuera su posicion inicial
	// se llamaria a la funcion que carga el nivel por defecto
	//
	public static void simpleTransition (string scene)
	{	
		// Stored statically so the scene name is still there after the object that made the
		// request has been unloaded.
		defaultScene = scene;
		if (instance) {
			instance.appearTransition (new SimpleFunction (loadDefaultScene), true);
		} else {
			// With no overlay in place the scene loads right away, without a fade.
			loadDefaultScene ();
		}
	}

	private static void loadDefaultScene ()
	{
		Application.LoadLevel (defaultScene);
	}
}
