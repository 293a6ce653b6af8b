/*
 * Once start is set, deleteSub hides barra2 and deleteDirect destroys this object and loads scene
 * 1.
 */
using UnityEngine;

public class deleteMenu : MonoBehaviour {
	public GameObject barra2;
	public bool start;
	
	public void deleteSub () {
		if(start){
			barra2.active = false;
		}
	}
	
	public void deleteDirect () {
		if(start){
			delete();
		}
	}
	
	public void delete () {
		Destroy(gameObject);
		Application.LoadLevel(1);	
	}
}
