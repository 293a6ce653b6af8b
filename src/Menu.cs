/*
 * Drives a main menu screen: it scrolls a background shader, routes touch or mouse input to button
 * components, and passes the chosen mode to AppServices before starting the exit animations. Awake
 * runs before Start, so language and sound setup happen first, and Start then seeds the scroll
 * offset from the value AppServices keeps. Update writes the offset to the material before
 * advancing it. play and playDirect copy it back into AppServices.BackgroundOffset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Menu : MonoBehaviour {
	public GameObject menu;
	public GameObject back;
	public GameObject titulo;
	public GameObject[] botones;
	public GameObject bStore;
	public GameObject barra1;
	AudioSource cli;
	/// <summary>
	/// Scroll offset for the background material, advanced by 0.002 each frame; at the 60 fps
	/// target that is 0.12 per second.
	/// </summary>
	float mueve;
	// Use this for initialization
	void Start () {
		cli = GetComponent<AudioSource> ();
		// Caps the frame rate so the per-frame increment in Update scrolls at a steady speed.
		Application.targetFrameRate = 60;
		mueve = AppServices.BackgroundOffset + 0.002f;
	}
	void Awake () {
		new AppServices().iniManda (true);
		// Any system language other than Spanish falls back to index 0.
		AppServices.idioma = (Application.systemLanguage == SystemLanguage.Spanish) ? 1 : 0;
		// A missing "sonido" key reads as 0, so sound starts off until it has been saved.
		if (PlayerPrefs.GetInt ("sonido") == 0) {
			botones [6].GetComponent<boton> ().cambiaSonido (false);
		}
		else {
			botones [6].GetComponent<boton> ().cambiaSonido (true);
		}
		// Both branches destroy "temporales"; the Spanish branch first copies every sprite it
		// needs out of the "…0" objects, which must be found before that Destroy runs.
		if(AppServices.idioma==0)Destroy (GameObject.Find ("temporales"));
		else{
			botones [0].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("start0").GetComponent<SpriteRenderer>().sprite;
			botones [1].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("computer0").GetComponent<SpriteRenderer>().sprite;
			botones [2].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("about0").GetComponent<SpriteRenderer>().sprite;
			botones [4].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("rate0").GetComponent<SpriteRenderer>().sprite;
			botones [5].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("leader0").GetComponent<SpriteRenderer>().sprite;
			botones [7].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("back0").GetComponent<SpriteRenderer>().sprite;
			botones [8].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("very0").GetComponent<SpriteRenderer>().sprite;
			botones [9].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("facil0").GetComponent<SpriteRenderer>().sprite;
			botones [10].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("medium0").GetComponent<SpriteRenderer>().sprite;
			botones [11].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("advanced0").GetComponent<SpriteRenderer>().sprite;
			botones [12].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("hard0").GetComponent<SpriteRenderer>().sprite;
			botones [13].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("hardest0").GetComponent<SpriteRenderer>().sprite;
			botones [14].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("store0").GetComponent<SpriteRenderer>().sprite;
			botones [15].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("ads0").GetComponent<SpriteRenderer>().sprite;
			botones [16].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("buy0").GetComponent<SpriteRenderer>().sprite;
			botones [17].GetComponent<SpriteRenderer>().sprite = GameObject.Find ("restore0").GetComponent<SpriteRenderer>().sprite;
			Destroy (GameObject.Find ("temporales"));
		}
    }
	public void SetStore(){
		// Toggles between the bar and the store panel; whichever one barra1's active state shows
		// decides which pair of states to switch to.
		if (barra1.activeInHierarchy) {
			barra1.SetActive(false);
			bStore.SetActive(true);
		}
		else{
			barra1.SetActive(true);
			bStore.SetActive(false);
		}
	}
	public void playDirect(){
		// -1 marks a direct start, as opposed to play's numbered mode.
		AppServices.typo = -1;
		titulo.GetComponent<Animator>().SetInteger ("stado", 1);
		AppServices.BackgroundOffset = mueve;
	}
	public void play(int num, int tipo){
		AppServices.typo = num;
			titulo.GetComponent<Animator>().SetInteger ("stado", 1);
	        menu.GetComponent<Animator>().SetInteger("stado", 2);
			AppServices.BackgroundOffset = mueve;
	}
		/// <summary>
		/// Skips playback when sound is off, and never restarts a clip that is already playing, so
		/// rapid calls do not stack.
		/// </summary>
		public void suena(){
		if (AppServices.sonido) {
			if (!cli.isPlaying) {
				cli.Play();	
			}
		}
	}
	// Update is called once per frame
	void Update () {
		// Sends the current value first, then advances it, so the first frame shows exactly the
		// offset Start computed.
		back.GetComponent<MeshRenderer> ().material.SetFloat ("_mueve", mueve);
		mueve += 0.002f;
		GameObject g;
		// Touch takes priority, and only the first touch counts; the mouse branch runs only when
		// there are no touches.
		if (Input.touchCount > 0) {
			Touch t = Input.GetTouch (0);
			Vector2 pos = Camera.main.ScreenToWorldPoint (t.position);
			// A zero-length, zero-direction ray returns the collider that lies under the point.
			RaycastHit2D hit = Physics2D.Raycast (pos, Vector2.zero, 0f);
			Collider2D col = hit.collider;
			if (col != null) {
				g = col.gameObject;
				if (t.phase == TouchPhase.Began) {
					g.GetComponent<boton> ().clic ();
				} else if (t.phase == TouchPhase.Canceled) {
					g.GetComponent<boton> ().cancela ();
				} else if (t.phase == TouchPhase.Ended) {
					g.GetComponent<boton> ().suelta (menu);
                    g = null;
                }
			}
		} else if (Input.GetMouseButton (0) || Input.GetMouseButtonDown (0) || Input.GetMouseButtonUp (0)) {
			Vector2 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast (pos, Vector2.zero, 0f);
			Collider2D col = hit.collider;
			if (col != null) {
				g = col.gameObject;
				// Down and up are checked separately, so a click that begins and ends in the same
				// frame calls both clic and suelta.
				if (Input.GetMouseButtonDown (0)) {
					g.GetComponent<boton> ().clic ();
				}
				if (Input.GetMouseButtonUp (0)) {
					g.GetComponent<boton> ().suelta (menu);
                    g = null;
                }
			}
		}
	}
}
