/*
 * Handles a tappable button. clic enlarges it and plays a click sound through whichever scene
 * controller the main camera carries. suelta restores its size and, after a 0.1 s delay, chooses
 * by num among menu, store, sharing, sound and scene-change actions.
 */
using UnityEngine;
using System.Collections;

public class boton : MonoBehaviour {
	private Menu Padre;
	private camGame Padre2;
	public int num;
	public int tipoGame;
	private string[] palo;
	private GameObject menu;
	
	// Use this for initialization
	void Start () {
		// The assignment tests for a Menu controller first. camGame is looked up only when Menu is
		// absent, so exactly one of Padre or Padre2 is expected to be set.
		if(( Padre = Camera.main.GetComponent<Menu>()) == null){
			Padre2 = Camera.main.GetComponent<camGame>();
		}
		palo = new string[3];
		palo[1] = "palo2";
		palo[2] = "palo1";
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void clic(){
		gameObject.transform.localScale = new Vector3(1.2f,1.2f,1.0f);
		if(Padre != null){
			Padre.suena();
		}else{
			Padre2.suena(3);
		}
	}
	public void suelta(GameObject _menu){
		menu = _menu;
		gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		StartCoroutine(ejecuta());
	}
	public void cancela(){
		gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
	}
	IEnumerator ejecuta(){
		yield return new WaitForSeconds(0.1f);
		// Cases 11 to 16 pass the card layout code to Menu.play together with tipoGame, which
		// subMenu sets to 0. Cases 21, 23 and 24 leave the game scene through camGame.nex with a
		// scene index and a win flag.
		switch(num){
		case 0:
			GameObject.Find("Opciones").GetComponent<deleteMenu>().start = true;
			subMenu(0);
			start();
		break;
		case 1: subMenu(0); break;
		case 3: new AppServices().about(); break;
		case 4: new AppServices().share(); break;
		case 5: new AppServices().rate();break;
		case 2: new AppServices().leader(); break;
		case 6: sonido(); break;
		case 7: Padre.SetStore(); break;
		case 8: new AppServices().comprar(); break;
		case 9: new AppServices().restaurar(); break;
		case 10: retMenu();break;
	
		case 11: play(11);break;
		case 12: play(12);break;
		case 13: play(13);break;
		case 14: play(14);break;
		case 15: play(15);break;
		case 16: play(16);break;
		
		case 21: goMenu(0,false); break;
		case 23: goMenu(0,true); break;
		case 24: goMenu(1,true); break;
		case 25: new AppServices().share(); break;
		}
	}
	void sonido(){
		cambiaSonido(AppServices.sonido);
	}
	/// <summary>
	/// Takes the current state and flips it. Passing true turns sound off, stores 1 under "sonido"
	/// and sets animator state 1. Passing false does the reverse with 0.
	/// </summary>
	public void cambiaSonido(bool s){
		if(s){
			AppServices.sonido = false;
			GetComponent<Animator>().SetInteger("estado",1);
			PlayerPrefs.SetInt("sonido",1);
		}else{
			AppServices.sonido = true;
			GetComponent<Animator>().SetInteger("estado",0);
			PlayerPrefs.SetInt("sonido",0);
		}
	}
	void goMenu(int num, bool win){
		Camera.main.GetComponent<camGame>().nex(num, win);
	}
	void start(){
		Padre.playDirect();
	}
	void play(int num){
		Padre.play(num, tipoGame);
	}
	
	void retMenu(){
		menu.GetComponent<Animator>().SetInteger("stado",0);
	}
	void subMenu(int num){
		tipoGame = num;
		menu.GetComponent<Animator>().SetInteger("stado",1);
	}
	void showRecord(){
	}
	void acerca(){
	}
	void regresa(){
	}
	void inapps(int obj){
	}
	
	void dame10(){
	}
	void cambiaMano(int piv){
	}
	void iniciaLevel(int piv){
	}
	void compra(int piv){
	}
	void cmptr(){
	}
	void opcion(){
	}
	void menuOff(){
	}
}
