// Stand-in for the Unity engine (not rebuilt here): game objects, their components and the scripts'
// coroutines, with only the members that the game's scripts and host/ call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Removes a game object, its children and their coroutines at once.
		/// </summary>
		public static void Destroy(Object obj){
			GameObject g = obj as GameObject;
			if (g == null || !g.alive) return;
			SceneManager.Tell(g, g.name + " removed");
			g.Remove();
		}

		/// <summary>
		/// Copies an object at the scene's root with its components, their field values, its
		/// animation events and a material of its own, then wakes its scripts.
		/// </summary>
		public static GameObject Instantiate(GameObject original){
			GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.position = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.GetComponents<Component>()) copy.components.Add(c.CopyTo(copy));
			copy.SendMessage("Awake");
			return copy;
		}

		/// <summary>
		/// The components of type T on the active objects of the scene, in the order they were made.
		/// </summary>
		public static T[] FindObjectsOfType<T>(){
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal bool alive = true;
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name){
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active {
			get { return activeSelf; }
			set { SetActive(value); }
		}

		public void SetActive(bool value){
			if (value == activeSelf) return;
			activeSelf = value;
			SceneManager.Tell(this, name + (value ? " shown" : " hidden"));
		}

		public T AddComponent<T>() where T : Component, new(){
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>(){
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>(){
			return components.OfType<T>().ToArray();
		}

		public static GameObject Find(string name){
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// Calls the method of that name, public or not, on each script of this object that has one.
		/// </summary>
		public void SendMessage(string methodName){
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) SceneManager.Call(b, methodName);
		}

		internal void Remove(){
			alive = false;
			all.Remove(this);
			foreach (GameObject child in all.Where(g => g.transform.parent == transform).ToList()) child.Remove();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>(){
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>(){
			return gameObject.GetComponents<T>();
		}

		internal virtual Component CopyTo(GameObject owner){
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	/// <summary>
	/// World position and scale; a parent only carries the active state down.
	/// </summary>
	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine){
			return SceneManager.Run(this, routine);
		}

		public void StopCoroutine(Coroutine routine){
			SceneManager.routines.Remove(routine);
		}

		internal override Component CopyTo(GameObject owner){
			MonoBehaviour b = (MonoBehaviour)base.CopyTo(owner);
			b.started = false;
			return b;
		}
	}

	public class Coroutine {
		internal Component owner;
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}
}
