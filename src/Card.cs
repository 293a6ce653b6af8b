using UnityEngine;
using com.solmelix;

/// <summary>
/// One card on the board; estado follows the animator states listed below.
/// </summary>
public class Card : MonoBehaviour {
	private Animator ani;
	private int estado; // 1-regresa , 2-voltea , 3-muestra , 4-oculta(en caso de fail) , 5-acierta
	public int pos;
//conexion
	public camGame padre;
	public bool volteado;
	
	// Use this for initialization
	void Start () {
		estado = 1;
		ani = gameObject.GetComponent<Animator>();
		volteado = true;
		voltea();
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void clic(){ //voltea la carta y la prepara para comprobar la combinacion
		// Only a closed card (estado 1) can be flipped, which also blocks double clicks.
		if(estado != 1) return;
		Vector3 pos = transform.position;
		// Moves the card forward so the flip animation draws above neighbours.
		pos.z = -2.0f;
		transform.position = pos;
		estado = 2;
		//animacion voltea
		padre.submit (this.pos);
		ani.SetInteger("estado",estado);
	}
	
	/// <summary>
	/// Called from the animation once a failed card has turned back; restores depth and frees the
	/// pair.
	/// </summary>
	public void reregresa(){ //con el script de la animacion termina de regreasar la carta
		Vector3 pos = transform.position;
		pos.z = -1.5f;
		transform.position = pos;
		estado = 1;
		ani.SetInteger("estado",estado);
		padre.Ocierra();
	}
	public void reregresa2(){ //se coloca en posicion de regreso pero no reinicia la comunicacion
		estado = 2;
		ani.SetInteger("estado",estado);
	}
	public void fail(){
		estado = 4;
		ani.SetInteger("estado",estado);
		padre.suena(1);
	}
	public void acierta(){
		estado = 5;
		ani.SetInteger("estado",estado);
		padre.suena(2);
	}
	
	public void suelta(){
	}
	public void cancela(){
	}
	public void voltea(){
		if(volteado){ //volteado
			gameObject.GetComponent<SpriteRenderer>().material.SetInt("_Estado",1);
		}else{//muestra
			gameObject.GetComponent<SpriteRenderer>().material.SetInt("_Estado",3);
		}
		// The first call uses the face-down state; any later call uses the shown state.
		volteado = false;
	}
	public void regresa(){ //regresa la cara de la carta
		gameObject.GetComponent<SpriteRenderer>().material.SetInt("_Estado",0);
	}
}
