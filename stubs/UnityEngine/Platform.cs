// Stand-in for the Unity engine (not rebuilt here): vectors, randomness, input, the application,
// PlayerPrefs and the Android activity, which only reports the calls it gets.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public static implicit operator Vector2(Vector3 v){
			return new Vector2(v.x, v.y);
		}

		public static implicit operator Vector3(Vector2 v){
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>
		/// From min up to max, leaving max out.
		/// </summary>
		public static int Range(int min, int max){
			return random.Next(min, max);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		/// <summary>
		/// The fingers on the screen, set by the host each frame.
		/// </summary>
		public static Touch[] touches = new Touch[0];

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index){
			return touches[index];
		}

		// The host taps with touches only, so the mouse stays up.
		public static Vector3 mousePosition {
			get { return new Vector3(0, 0, 0); }
		}

		public static bool GetMouseButton(int button){
			return false;
		}

		public static bool GetMouseButtonDown(int button){
			return false;
		}

		public static bool GetMouseButtonUp(int button){
			return false;
		}
	}

	public enum SystemLanguage { English, Spanish }

	public static class Application {
		public static int targetFrameRate;
		public static int loadedLevel { get; internal set; }

		/// <summary>
		/// Read from the machine's LANG: Spanish where it starts with "es", else English.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get { return (System.Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("es") ? SystemLanguage.Spanish : SystemLanguage.English; }
		}

		public static void LoadLevel(int index){
			SceneManager.LoadScene(index);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		/// <summary>
		/// Keeps the values in a plain text file from now on, as a device keeps them across restarts.
		/// </summary>
		public static void KeepIn(string path){
			file = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)){
				string[] pair = line.Split('=');
				values[pair[0]] = int.Parse(pair[1]);
			}
		}

		/// <summary>
		/// 0 for a missing key.
		/// </summary>
		public static int GetInt(string key){
			return values.TryGetValue(key, out int v) ? v : 0;
		}

		public static void SetInt(string key, int value){
			values[key] = value;
			SceneManager.Tell(null, "PlayerPrefs " + key + " = " + value);
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll(){
			values.Clear();
		}
	}

	public delegate void AndroidJavaRunnable();

	/// <summary>
	/// The Android activity: it runs what is sent to its UI thread and reports any other call.
	/// </summary>
	public class AndroidJavaObject {
		public void Call(string methodName, params object[] args){
			if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
			else SceneManager.Tell(null, "activity " + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className){
		}

		public T GetStatic<T>(string fieldName){
			return (T)(object)new AndroidJavaObject();
		}
	}
}
