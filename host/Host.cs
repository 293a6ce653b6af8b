// Does the Unity player's part for the game's scripts, on the engine stand-in in stubs/UnityEngine:
// the scene files and animator controllers are missing, so both scenes are built here in code with
// their animation events; it runs the frames and turns typed taps into touches.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host {
	// Menu.botones in order: the button's name, its boton action and its sprite; Awake copies the
	// Spanish sprite from the holder named like the sprite with a 0 (share and sound have none).
	static readonly string[] botones = { "play", "boards", "about", "share", "rate", "leaderboard", "sound", "return", "cards8", "cards12", "cards16", "cards24", "cards40", "cards54", "store", "store", "buy", "restore" };
	static readonly int[] acciones = { 0, 1, 3, 4, 5, 2, 6, 10, 11, 12, 13, 14, 15, 16, 7, 7, 8, 9 };
	static readonly string[] sprites = { "start", "computer", "about", "share", "rate", "leader", "sound", "back", "very", "facil", "medium", "advanced", "hard", "hardest", "store", "ads", "buy", "restore" };

	static GameObject Make(string name, GameObject parent){
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	static GameObject With<T>(GameObject g) where T : Component, new(){
		g.AddComponent<T>();
		return g;
	}

	static GameObject Boton(string name, int num, GameObject parent, float x, float y, string sprite){
		GameObject g = Make(name, parent);
		g.transform.position = new Vector3(x, y, -3);
		g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
		g.AddComponent<Collider2D>();
		g.AddComponent<boton>().num = num;
		return g;
	}

	static void MenuScene(){
		GameObject cam = With<Camera>(Make("Main Camera", null));
		cam.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };
		Menu menu = cam.AddComponent<Menu>();
		menu.back = With<MeshRenderer>(Make("back", null));
		menu.titulo = With<Animator>(Make("titulo", null));
		menu.menu = Make("Opciones", null);
		menu.menu.AddComponent<Animator>().events = new Dictionary<int, string[]> { [1] = new[] { "deleteSub", "deleteDirect" }, [2] = new[] { "delete" } };
		deleteMenu opciones = menu.menu.AddComponent<deleteMenu>();
		opciones.barra2 = Make("barra2", null);
		menu.barra1 = Make("barra1", null);
		menu.bStore = Make("bStore", null);
		GameObject temporales = Make("temporales", null);
		menu.botones = new GameObject[botones.Length];
		for (int i = 0; i < botones.Length; i++){
			GameObject barra = i == 6 ? null : i < 6 || i == 14 ? menu.barra1 : i < 14 ? opciones.barra2 : menu.bStore;
			menu.botones[i] = Boton(botones[i], acciones[i], barra, i, 0, sprites[i]);
			if (i != 3 && i != 6) Make(sprites[i] + "0", temporales).AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprites[i] + "0" };
		}
		menu.botones[6].AddComponent<Animator>();
		menu.bStore.SetActive(false);
	}

	static void GameScene(){
		GameObject cam = With<Camera>(Make("Main Camera", null));
		foreach (string sound in new[] { "win", "fail", "match", "click" }) cam.AddComponent<AudioSource>().clip = new AudioClip { name = sound };
		camGame juego = cam.AddComponent<camGame>();
		juego.back = With<MeshRenderer>(Make("back", null));
		// The card prefab is kept out of the scene under an inactive holder; its copies are active.
		GameObject prefabs = Make("prefabs", null);
		prefabs.SetActive(false);
		juego.card = With<SpriteRenderer>(With<Card>(Make("card", prefabs)));
		juego.card.AddComponent<Animator>().events = new Dictionary<int, string[]> { [2] = new[] { "voltea" }, [4] = new[] { "regresa", "reregresa" } };
		juego.card.AddComponent<Collider2D>().size = new Vector2(1.2f, 1.2f);
		juego.objetos = With<Animator>(Make("objetos", null));
		juego.menuBar = With<Animator>(Make("menuBar", null));
		juego.win = With<Animator>(Make("win", null));
		juego.score = With<TextMesh>(Make("score", juego.menuBar));
		juego.score.GetComponent<TextMesh>().text = "Mov: 0";
		juego.level = With<TextMesh>(Make("level", juego.menuBar));
		juego.alto = With<TextMesh>(Make("alto", juego.win));
		juego.movimientos = With<TextMesh>(Make("movimientos", juego.win));
		juego.star = Make("star", juego.win);
		// Game buttons stand above every board size.
		string[] nombres = { "home", "sound", "menu", "share", "next", "reload" };
		int[] nums = { 21, 6, 23, 25, 24, 24 };
		GameObject[] b = new GameObject[nombres.Length];
		for (int i = 0; i < nombres.Length; i++){
			b[i] = Boton(nombres[i], nums[i], i < 2 ? juego.menuBar : juego.win, 2 * i - 5, 6, nombres[i]);
			b[i].tag = "B";
		}
		juego.sonido = With<Animator>(b[1]);
		juego.next = b[4];
		juego.reload = b[5];
	}

	/// <summary>
	/// Loads the menu scene, as the player does at launch.
	/// </summary>
	public static void Start(){
		SceneManager.builders = new System.Action[] { MenuScene, GameScene };
		SceneManager.LoadScene(0);
		Frames(90);
	}

	static void Frames(int count){
		for (int i = 0; i < count; i++) SceneManager.Frame();
	}

	/// <summary>
	/// Taps the active button of that name, or the card at that board position, as a finger would:
	/// pressed in one frame, lifted in the next, then 1.5 s of game time. False when it is not there.
	/// </summary>
	public static bool Tap(string what){
		Component target = int.TryParse(what, out int pos)
			? (Component)Object.FindObjectsOfType<Card>().FirstOrDefault(c => c.pos == pos)
			: Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.gameObject.name == what);
		if (target == null) return false;
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended }){
			Input.touches = new[] { new Touch { position = target.transform.position, phase = phase } };
			SceneManager.Frame();
		}
		Input.touches = new Touch[0];
		Frames(88);
		return true;
	}

	/// <summary>
	/// Matched, the icon of a face-up card, or hidden.
	/// </summary>
	public static string Face(Card card){
		if (card.GetComponent<Animator>().GetInteger("estado") == 5) return "matched";
		Material m = card.GetComponent<SpriteRenderer>().material;
		return m.GetInt("_Estado") == 3 ? m.GetTexture("_Logo").name : "hidden";
	}

	static void Look(){
		// Each button by name, with its sprite where the two differ.
		IEnumerable<SpriteRenderer> botones = Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.GetComponent<boton>() != null);
		System.Console.WriteLine("buttons: " + string.Join(" ", botones.Select(r => r.gameObject.name + (r.sprite.name == r.gameObject.name ? "" : "(" + r.sprite.name + ")"))));
		foreach (Card c in Object.FindObjectsOfType<Card>().OrderBy(c => c.pos)) System.Console.WriteLine("card " + c.pos + ": " + Face(c));
		foreach (TextMesh t in Object.FindObjectsOfType<TextMesh>().Where(t => t.text != "")) System.Console.WriteLine(t.gameObject.name + ": " + t.text);
	}

	static void Main(){
		PlayerPrefs.KeepIn("PlayerPrefs.txt");
		Dictionary<Card, string> faces = new Dictionary<Card, string>();
		SceneManager.changed = (g, what) => {
			Card card = g == null ? null : g.GetComponent<Card>();
			if (card == null){
				System.Console.WriteLine(what);
				return;
			}
			// A card is told by its face, when that changes.
			string face = Face(card);
			if (face == (faces.TryGetValue(card, out string was) ? was : "hidden")) return;
			faces[card] = face;
			System.Console.WriteLine("card " + card.pos + ": " + face);
		};
		Start();
		string line;
		while ((line = System.Console.ReadLine()) != null && line.Trim() != "quit"){
			string[] words = line.Trim().Split(' ');
			if (words[0] == "look") Look();
			else if (words[0] == "tap" && words.Length == 2){
				if (!Tap(words[1])) System.Console.WriteLine("there is no " + words[1] + " to tap");
			}
			else System.Console.WriteLine("commands: tap NAME, tap N (a card's position), look, quit");
		}
	}
}
