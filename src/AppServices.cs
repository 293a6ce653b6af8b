/*
 * Keeps settings shared across scenes in static fields and wraps platform calls. Only about and
 * rate do anything: they reach the Android activity through _interact, which posts the call onto
 * the Android UI thread with code 0 or 1.
 */
using UnityEngine;

public class AppServices{
    public static float BackgroundOffset;
    public static int typo; //-1 aleatorio, tipo de cartas de 11 a 16
    public static int idioma; //0ingles 1espanol
    public static int nivel;
    public static bool sonido;

	private void _interact(int t){
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(
			() => {
				currentActivity.Call("interact", t);
			}
			));
	}

	/// <summary>
	/// Returns 0, so camGame's check for 1 leaves the store object active.
	/// </summary>
	public int botonCompra(){
		return 0;
	}
	public void comprar(){
	}
	public void restaurar(){
	}

	public void iniManda(bool t){
	}

	public void cargaBanner(){
	}
	public void about(){
		_interact(0);
	}
	public void share(){
	}
	public void rate(){
		_interact(1);
	}

	public void leader(){
	}

	public void submit(){
	}

}
