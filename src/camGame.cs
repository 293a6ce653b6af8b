/*
 * Runs a memory-matching round. Awake picks a layout code, deals shuffled pairs of icon textures
 * onto cloned cards and lays them out in a grid. Update scrolls the background and routes touch or
 * mouse presses to cards and buttons. A card click reports its index to submit, which holds the
 * first and second pick, counts a move and starts a timed coroutine that marks both cards matched
 * or failed. Ocierra clears the pair and, once no pairs remain, saves the best move count, shows
 * the win panel and, in level mode, advances the level. nex and sale animate out and load another
 * scene.
 */
using UnityEngine;
using System.Collections;
using com.solmelix;

public class camGame : MonoBehaviour {
	public GameObject back;
	public GameObject card;
	public GameObject score;
	public GameObject objetos;
	public GameObject win;
	public GameObject next;
	public GameObject reload;
	public GameObject menuBar;
	public GameObject alto;
	public GameObject movimientos;
	public GameObject star;
	public GameObject level;
	public GameObject sonido;
	
	private float mueve;
	private Material background;
	private Texture[] texturas;
	private int[] idTex;
	private GameObject[]piezas;
	/// <summary>
	/// Layout code from 11 to 16, copied from AppServices.typo or chosen by genTypo in level mode.
	/// </summary>
	private int typo;
	private int numMax;
	/// <summary>
	/// Holds the first and second picks of the current try; null means no card is waiting for its
	/// partner.
	/// </summary>
	private structPares pares;
	private Coroutine rutina;
	/// <summary>
	/// Pairs still to be found. It starts at numMax/2 and reaches 0 when the round is won.
	/// </summary>
	private int aciertos;
	private AudioSource[] audios;
	public int trys;
	public int tipoSalida;
	
	public string[] tRecord;
	public string[] tMov;
	
	// Use this for initialization
	void Start () {
		tRecord = new string[]{"The Best: ", "El Record: "};
		tMov = new string[]{"You: ", "Tu: "};
		select();
		mueve = AppServices.BackgroundOffset;
		background = back.GetComponent<MeshRenderer>().material;
		trys = 0;
		audios = GetComponents<AudioSource>();
		int num = new AppServices().botonCompra();
		if(num == 1){
			GameObject. Find("store").SetActive(false);
		}
	}
	void select(){
		// typo -1 means level mode. The reload button is removed, and a stored level of 0 (nothing
		// saved yet) is shown as level 1. Other modes remove the level and next objects instead.
		if(AppServices.typo == -1){
			Destroy(reload);
			AppServices.nivel = PlayerPrefs.GetInt("nivel");
			if(AppServices.nivel == 0){
				AppServices.nivel++;
			}
			level.GetComponent<TextMesh>().text = "Level: " + AppServices.nivel;
		}else{
			Destroy(level); Destroy(next);
		}
	}
	void Awake(){
		new AppServices().cargaBanner();
		// cambiaSonido flips whatever it is given, so passing the negation leaves
		// AppServices.sonido unchanged and only syncs the button's animator and the stored value.
		sonido.GetComponent<boton>().cambiaSonido(!AppServices.sonido);
		typo = AppServices.typo;
		if(typo == -1){
			genTypo();
		}
		// ini must run before organiza, because organiza positions the piezas that ini creates,
		// sized by numMax.
		ini ();
		organiza();
	}
	void genTypo(){
		// A saved code of 11 or more is reused, so an unfinished level keeps its layout. A
		// level-mode win stores -1, which forces a new draw. Random.Range(0,5) on ints yields 0 to
		// 4, giving codes 11 to 15.
		int guardado = PlayerPrefs.GetInt("typo");
		if(guardado >= 11){
			typo = guardado;
			return;
		}
		typo = 11 + Random.Range(0,5);
		PlayerPrefs.SetInt("typo",typo);
	}
	void organiza(){
		// Each branch places cards left to right, top to bottom, at z -1.5 and scales them to fit.
		// It then gives every Card its index and a link back here so its clicks reach submit.
		if(numMax == 8){ //1
			piezas[0].transform.position = new Vector3(-1.2f, 3.5f, -1.5f);
			piezas[1].transform.position = new Vector3(1.3f, 3.5f, -1.5f);
			piezas[2].transform.position = new Vector3(-1.2f, 1.5f, -1.5f);
			piezas[3].transform.position = new Vector3(1.3f, 1.5f, -1.5f);
			piezas[4].transform.position = new Vector3(-1.2f, -0.5f, -1.5f);
			piezas[5].transform.position = new Vector3(1.3f, -0.5f, -1.5f);
			piezas[6].transform.position = new Vector3(-1.2f, -2.5f, -1.5f);
			piezas[7].transform.position = new Vector3(1.3f, -2.5f, -1.5f);
			for(int i = 0; i < numMax; i++){
				piezas[i].GetComponent<Card>().pos = i;
				piezas[i].GetComponent<Card>().padre = this;
				piezas[i].transform.localScale = new Vector3(1.3f,1.3f,1.0f);
			}
		
		}else if(numMax == 12){ //2
			piezas[0].transform.position = new Vector3(-1.8f, 3.2f, -1.5f);
			piezas[1].transform.position = new Vector3(0.0f, 3.2f, -1.5f);
			piezas[2].transform.position = new Vector3(1.8f, 3.2f, -1.5f);
			piezas[3].transform.position = new Vector3(-1.8f, 1.2f, -1.5f);
			piezas[4].transform.position = new Vector3(0.0f, 1.2f, -1.5f);
			piezas[5].transform.position = new Vector3(1.8f, 1.2f, -1.5f);
			piezas[6].transform.position = new Vector3(-1.8f, -0.8f, -1.5f);
			piezas[7].transform.position = new Vector3(0.0f, -0.8f, -1.5f);
			piezas[8].transform.position = new Vector3(1.8f, -0.8f, -1.5f);
			piezas[9].transform.position = new Vector3(-1.8f, -2.8f, -1.5f);
			piezas[10].transform.position = new Vector3(0.0f, -2.8f, -1.5f);
			piezas[11].transform.position = new Vector3(1.8f, -2.8f, -1.5f);
			for(int i = 0; i < numMax; i++){
				piezas[i].GetComponent<Card>().pos = i;
				piezas[i].GetComponent<Card>().padre = this;
				piezas[i].transform.localScale = new Vector3(1.2f,1.2f,1.0f);
			}
		
		}else if(numMax == 16){ //3
			piezas[0].transform.position = new Vector3(-2.12f, 2.5f, -1.5f);
			piezas[1].transform.position = new Vector3(-0.72f, 2.5f, -1.5f);
			piezas[2].transform.position = new Vector3(0.68f, 2.5f, -1.5f);
			piezas[3].transform.position = new Vector3(2.09f, 2.5f, -1.5f);
			piezas[4].transform.position = new Vector3(-2.12f, 1.0f, -1.5f);
			piezas[5].transform.position = new Vector3(-0.72f, 1.0f, -1.5f);
			piezas[6].transform.position = new Vector3(0.68f, 1.0f, -1.5f);
			piezas[7].transform.position = new Vector3(2.09f, 1.0f, -1.5f);
			piezas[8].transform.position = new Vector3(-2.12f, -0.5f, -1.5f);
			piezas[9].transform.position = new Vector3(-0.72f, -0.5f, -1.5f);
			piezas[10].transform.position = new Vector3(0.68f, -0.5f, -1.5f);
			piezas[11].transform.position = new Vector3(2.09f, -0.5f, -1.5f);
			piezas[12].transform.position = new Vector3(-2.12f, -2.0f, -1.5f);
			piezas[13].transform.position = new Vector3(-0.72f, -2.0f, -1.5f);
			piezas[14].transform.position = new Vector3(0.68f, -2.0f, -1.5f);
			piezas[15].transform.position = new Vector3(2.09f, -2.0f, -1.5f);
			for(int i = 0; i < numMax; i++){
				piezas[i].GetComponent<Card>().pos = i;
				piezas[i].GetComponent<Card>().padre = this;
				piezas[i].transform.localScale = new Vector3(1f,1f,1f);
			}
		
		}else if(numMax == 24){ //4
			piezas[0].transform.position = new Vector3(-2.12f, 3.7f, -1.5f);
			piezas[1].transform.position = new Vector3(-0.72f, 3.7f, -1.5f);
			piezas[2].transform.position = new Vector3(0.68f, 3.7f, -1.5f);
			piezas[3].transform.position = new Vector3(2.09f, 3.7f, -1.5f);
			piezas[4].transform.position = new Vector3(-2.12f, 2.3f, -1.5f);
			piezas[5].transform.position = new Vector3(-0.72f, 2.3f, -1.5f);
			piezas[6].transform.position = new Vector3(0.68f, 2.3f, -1.5f);
			piezas[7].transform.position = new Vector3(2.09f, 2.3f, -1.5f);
			piezas[8].transform.position = new Vector3(-2.12f, 0.9f, -1.5f);
			piezas[9].transform.position = new Vector3(-0.72f, 0.9f, -1.5f);
			piezas[10].transform.position = new Vector3(0.68f, 0.9f, -1.5f);
			piezas[11].transform.position = new Vector3(2.09f, 0.9f, -1.5f);
			piezas[12].transform.position = new Vector3(-2.12f, -0.49f, -1.5f);
			piezas[13].transform.position = new Vector3(-0.72f, -0.49f, -1.5f);
			piezas[14].transform.position = new Vector3(0.68f, -0.49f, -1.5f);
			piezas[15].transform.position = new Vector3(2.09f, -0.49f, -1.5f);
			piezas[16].transform.position = new Vector3(-2.12f, -1.87f, -1.5f);
			piezas[17].transform.position = new Vector3(-0.72f, -1.87f, -1.5f);
			piezas[18].transform.position = new Vector3(0.68f, -1.87f, -1.5f);
			piezas[19].transform.position = new Vector3(2.09f, -1.87f, -1.5f);
			piezas[20].transform.position = new Vector3(-2.12f, -3.26f, -1.5f);
			piezas[21].transform.position = new Vector3(-0.72f, -3.26f, -1.5f);
			piezas[22].transform.position = new Vector3(0.68f, -3.26f, -1.5f);
			piezas[23].transform.position = new Vector3(2.09f, -3.26f, -1.5f);
			for(int i = 0; i < numMax; i++){
				piezas[i].GetComponent<Card>().pos = i;
				piezas[i].GetComponent<Card>().padre = this;
				piezas[i].transform.localScale = new Vector3(1f,1f,1f);
			}
		
		}else if(numMax == 40){ //5
			// Five cards per row, stepping down 1.05 each row, so the 8 rows run from y 3.8 down
			// to 3.8 - 7*1.05 = -3.55.
			float pos = 3.8f;
			int j = 0;
			while(j < numMax){
				piezas[j++].transform.position = new Vector3(-2.2f, pos, -1.5f);
				piezas[j++].transform.position = new Vector3(-1.1f, pos, -1.5f);
				piezas[j++].transform.position = new Vector3(0.0f, pos, -1.5f);
				piezas[j++].transform.position = new Vector3(1.1f, pos, -1.5f);
				piezas[j++].transform.position = new Vector3(2.2f, pos, -1.5f);
				pos -= 1.05f;
			}
			for(int i = 0; i < numMax; i++){
				piezas[i].GetComponent<Card>().pos = i;
				piezas[i].GetComponent<Card>().padre = this;
				piezas[i].transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			}
		
		}else if(numMax == 54){ //6
			// Six cards per row, stepping down 0.9, so the 9 rows run from y 3.8 down to 3.8 -
			// 8*0.9 = -3.4.
			float pos = 3.8f;int j = 0;
			while(j < numMax){
				piezas[j++].transform.position = new Vector3(-2.28f, pos, -1.5f);
				piezas[j++].transform.position = new Vector3(-1.38f, pos, -1.5f);
				piezas[j++].transform.position = new Vector3(-0.48f, pos, -1.5f);
				piezas[j++].transform.position = new Vector3(0.42f, pos, -1.5f);
				piezas[j++].transform.position = new Vector3(1.32f, pos, -1.5f);
				piezas[j++].transform.position = new Vector3(2.22f, pos, -1.5f);
				pos -= 0.9f;
			}
			for(int i = 0; i < numMax; i++){
				piezas[i].GetComponent<Card>().pos = i;
				piezas[i].GetComponent<Card>().padre = this;
				piezas[i].transform.localScale = new Vector3(0.65f,0.65f,0.65f);
			}	
		}
	}
	bool revisa(){
		// RandomTex adds each id exactly twice, so equal texture ids mean the two picks are
		// partners.
		return idTex[pares.primer] == idTex[pares.segundo];
	}
	
	public void submit(int pos){ //resive la posicion de la pieza al ser clickeada
		// If a result coroutine is still pending, it is stopped and the pair closed before this
		// pick is taken, so the pick starts a fresh pair.
		if(rutina != null){
			StopCoroutine(rutina);
			Ocierra();
		}
		if(pares == null){
			pares = new structPares(pos);
		}else{
			// A move is counted only on the second pick of a pair; four completed tries show "Mov:
			// 4".
			trys ++;
			score.GetComponent<TextMesh>().text = "Mov: " + trys ;
			
			pares.SetSecond(pos);
			if(revisa()){ //acierto
				rutina = StartCoroutine(acierta());
				// aciertos drops here, before the coroutine runs. Ocierra reads it only after
				// acierta's 0.4 s delay, which then ends the round if it reached 0.
				aciertos --;
			}else{ //fail
				rutina = StartCoroutine(cierra());
			}
		}
	}	
	IEnumerator acierta(){ //when player wins the try
		yield return new WaitForSeconds(0.4f);
		piezas[pares.primer].GetComponent<Card>().acierta();
		piezas[pares.segundo].GetComponent<Card>().acierta();
		Ocierra();
	}
	
	public void Ocierra(){
		// Returns at once when no pair is open, so extra calls after the pair has closed do
		// nothing.
		if(pares == null) return;
		pares = null;
		rutina = null;
		//comprueba aciertos
		if(aciertos == 0){
			new AppServices().iniManda(false);
			suena(0); //sound  win
			// The best move count is stored per layout under "M" plus the code, and a stored 0 is
			// read as 9999. Example: a first win in 20 moves stores 20. A later win in 25 keeps 20
			// and destroys the star. The record text shows num, the value read before this save.
			int num = PlayerPrefs.GetInt("M"+typo);
			num = (num == 0)?9999:num;
			if(trys < num){
				PlayerPrefs.SetInt("M"+typo, trys);
			}else{ Destroy(star); }
			alto.GetComponent<TextMesh>().text = tRecord[AppServices.idioma] + num;
			movimientos.GetComponent<TextMesh>().text = tMov[AppServices.idioma] + trys;
			win.GetComponent<Animator>().SetInteger("estado",1);
			//next level
			if(AppServices.typo == -1){
				PlayerPrefs.SetInt("typo",-1);
				AppServices.nivel ++;
				new AppServices().submit();
           		PlayerPrefs.SetInt("nivel",AppServices.nivel);
			}
		}
	}
	
	public void suena(int num){ //0-win, 1-fail, 2-acierta, 3-clic boton
		// A clip plays only when sound is on and that clip isn't already playing, so rapid repeats
		// don't restart it.
		if(!AppServices.sonido) return;
		if(!audios[num].isPlaying){
			audios[num].Play();
		}
	}
	/// <summary>
	/// Starts the exit animations, adding the win panel's state 2 when won. Scene tipoSalida loads
	/// 0.4 s later in sale.
	/// </summary>
	public void nex(int tipoSalida, bool won){
		this.tipoSalida = tipoSalida;
		menuBar.GetComponent<Animator>().SetInteger("estado", 1);
		objetos.GetComponent<Animator>().SetInteger("estado",1);
		if(won) win.GetComponent<Animator>().SetInteger("estado", 2);
		StartCoroutine(sale());
	}
	IEnumerator sale(){ //cambia la escena despues de la animacion
		yield return new WaitForSeconds(0.4f);
		// The offset is handed on so the next scene's background continues scrolling from where
		// this one stopped.
		AppServices.BackgroundOffset = mueve;
		Application.LoadLevel(tipoSalida);
	}
	IEnumerator cierra(){ //when player loss the try
		yield return new WaitForSeconds(0.4f);
		// The pair stays open and rutina stays set after this. Input remains blocked until a card
		// calls Ocierra, as Card.reregresa does when its animation returns.
		piezas[pares.primer].GetComponent<Card>().fail();
		piezas[pares.segundo].GetComponent<Card>().fail();
	}
	
	void ini(){
		numMax = Saca ();
		texturas = new Texture[numMax];
		piezas = new GameObject[numMax];
		//genera texuras
		idTex = RandomTex();
		// Shuffling the paired ids puts partners at random grid positions, since card i gets
		// texture idTex[i].
		reshuffle();
		//carga texduras
		for(int i = 0; i < numMax; i ++){
			// Each texture loads from Resources under "icon/" plus an id between 0 and 399.
			texturas[i] = Resources.Load<Texture>("icon/" + idTex[i]);
			piezas[i] = Instantiate (card);
			piezas[i].GetComponent<SpriteRenderer>().material.SetTexture("_Logo",texturas[i]);
			piezas[i].transform.parent = objetos.transform;
		}
	}
	void reshuffle(){
		// Fisher–Yates shuffle: slot i swaps with a random slot from i to the end, because the int
		// Range excludes its maximum.
		for(int i = 0 ; i < idTex.Length ; i++){
			int id = idTex[i];
			int j = Random.Range(i, idTex.Length);
			idTex[i] = idTex[j];
			idTex[j] = id;
		}
	}
	int[] RandomTex(){
		System.Collections.ArrayList arr = new System.Collections.ArrayList();
		// Draws numMax/2 distinct ids from 0 to 399 and adds each twice. A repeated draw steps i
		// back and retries. For 8 cards this gives 4 ids and 8 entries, such as 7,7,120,120,…
		int numParejas = numMax/2;
		aciertos = numParejas;
		for(int i = 0; i < numParejas; i ++){//saca la mitad y repite
			int piv = Random.Range(0,400);
			if(!arr.Contains(piv)){ //no repite
				arr.Add (piv);
				arr.Add (piv);
			}else{
				i--;
			}
		}
		return (int[] )arr.ToArray(typeof(int));
	}
	int Saca(){ //Boton 8 , 2-12 , 3-16, 4-24 , 5-40 , 6-54
		int num= 0;
		// Any other code leaves num at 0, which gives an empty board.
		switch(typo){
		case 11: num = 8; break;
		case 12: num = 12; break;
		case 13: num = 16; break;
		case 14: num = 24; break;
		case 15: num = 40; break;
		case 16: num = 54; break;
		}
		return num;
	}
	// Update is called once per frame
	void Update () {
		// The offset grows by 0.002 each frame, so scroll speed follows the frame rate.
		background.SetFloat("_mueve",mueve);
		mueve += 0.002f;
		
		// Nothing is clickable while a match or fail result is pending.
		if(rutina != null) return;
		
		GameObject bt;
		
		// Only the first touch is used. A collider tagged "B" is treated as a button and anything
		// else as a Card. Began maps to clic, Canceled to cancela, and Ended to suelta with no
		// menu object.
		if(Input.touchCount > 0){
			Touch actTouch = Input.GetTouch(0);
			Vector2 wp = Camera.main.ScreenToWorldPoint(actTouch.position);
			RaycastHit2D hit = Physics2D.Raycast(wp, Vector2.zero);
			Collider2D col = hit.collider;
			if(col != null){
				bt = col.gameObject;
				if(actTouch.phase == TouchPhase.Began){//clic
					if(bt.tag == "B"){
						bt.GetComponent<boton>().clic();
					}else{
						bt.GetComponent<Card>().clic();
					}
				}else if(actTouch.phase == TouchPhase.Canceled){//cancela
					if(bt.tag == "B"){
						bt.GetComponent<boton>().cancela();
					}else{
						bt.GetComponent<Card>().cancela();
					}
				}else if(actTouch.phase == TouchPhase.Ended){//suelta
					if(bt.tag == "B"){
						bt.GetComponent<boton>().suelta(null);
					}else{
						bt.GetComponent<Card>().suelta();
					}
					bt = null;
				}
			}
		}else{
			// The mouse path mirrors touch without a cancel case. Press and release are tested
			// separately, so both can fire in the same frame.
			if(Input.GetMouseButton(0)||Input.GetMouseButtonDown(0)||Input.GetMouseButtonUp(0)){
				Vector2 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				RaycastHit2D hit = Physics2D.Raycast(wp, Vector2.zero);
				Collider2D col = hit.collider;
				if(col != null){
					bt = col.gameObject;
					if(Input.GetMouseButtonDown(0)){//inicia info
						if(bt.tag == "B"){
							bt.GetComponent<boton>().clic();
						}else{
							bt.GetComponent<Card>().clic();
						}
					}
					if(Input.GetMouseButtonUp(0)){//suelta info
						if(bt.tag == "B"){
							bt.GetComponent<boton>().suelta(null);
						}else{
							bt.GetComponent<Card>().suelta();
						}
						bt = null;
					}
				}
			}	
		}
	}
}
