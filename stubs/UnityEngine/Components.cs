// Stand-in for the Unity engine (not rebuilt here): the components the game's scripts use. Nothing is
// drawn or heard: renderers, texts, animators and sounds keep their state and tell the host of each
// change; sprites and textures are blank placeholders with a name.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Sprite : Object {
	}

	public class Texture : Object {
	}

	public class AudioClip : Object {
	}

	public static class Resources {
		/// <summary>
		/// The art is missing: each asset loads as a blank placeholder named after its path.
		/// </summary>
		public static T Load<T>(string path) where T : Object, new(){
			return new T { name = path };
		}
	}

	public class Material : Object {
		internal GameObject owner;
		Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetInt(string name, int value){
			values[name] = value;
			SceneManager.Tell(owner, owner.name + " " + name + " = " + value);
		}

		public void SetFloat(string name, float value){
			values[name] = value;
		}

		public void SetTexture(string name, Texture value){
			values[name] = value;
		}

		public int GetInt(string name){
			return Get<int>(name);
		}

		public float GetFloat(string name){
			return Get<float>(name);
		}

		public Texture GetTexture(string name){
			return Get<Texture>(name);
		}

		T Get<T>(string name){
			return values.TryGetValue(name, out object v) ? (T)v : default(T);
		}

		internal Material Copy(){
			return new Material { values = new Dictionary<string, object>(values) };
		}
	}

	public class Renderer : Component {
		Material own;

		/// <summary>
		/// This renderer's own material.
		/// </summary>
		public Material material {
			get {
				if (own == null) own = new Material();
				own.owner = gameObject;
				return own;
			}
		}

		internal override Component CopyTo(GameObject owner){
			Renderer r = (Renderer)base.CopyTo(owner);
			r.own = own == null ? null : own.Copy();
			return r;
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer {
	}

	public class TextMesh : Component {
		string shown = "";

		public string text {
			get { return shown; }
			set {
				shown = value;
				SceneManager.Tell(gameObject, gameObject.name + ": " + value);
			}
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		float endsAt = -1;

		/// <summary>
		/// Every clip is taken to last half a second.
		/// </summary>
		public bool isPlaying {
			get { return SceneManager.time < endsAt; }
		}

		public void Play(){
			endsAt = SceneManager.time + 0.5f;
			SceneManager.Tell(gameObject, "sound: " + clip.name);
		}
	}

	/// <summary>
	/// Keeps its integer parameters. The animator controllers are missing, so the host registers the
	/// animation events that a state's clip fires; they are called a quarter of a second after the
	/// state is set.
	/// </summary>
	public class Animator : Component {
		Dictionary<string, int> values = new Dictionary<string, int>();
		/// <summary>
		/// The methods that each state's clip calls on the object's scripts, by the state's value.
		/// </summary>
		public Dictionary<int, string[]> events = new Dictionary<int, string[]>();

		public void SetInteger(string name, int value){
			values[name] = value;
			SceneManager.Tell(gameObject, gameObject.name + " " + name + " = " + value);
			if (events.TryGetValue(value, out string[] methods)) SceneManager.Run(this, Fire(methods));
		}

		public int GetInteger(string name){
			return values.TryGetValue(name, out int v) ? v : 0;
		}

		IEnumerator Fire(string[] methods){
			yield return new WaitForSeconds(0.25f);
			foreach (string m in methods) gameObject.SendMessage(m);
		}

		internal override Component CopyTo(GameObject owner){
			Animator a = (Animator)base.CopyTo(owner);
			a.values = new Dictionary<string, int>(values);
			return a;
		}
	}

	/// <summary>
	/// Screen units are taken as world units.
	/// </summary>
	public class Camera : Component {
		public static Camera main {
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position){
			return position;
		}
	}

	/// <summary>
	/// A box of this size times the object's scale, centred on its position.
	/// </summary>
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		/// <summary>
		/// Only the zero-length ray the scripts cast: the frontmost active collider under the point.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity){
			return new RaycastHit2D { collider = Object.FindObjectsOfType<Collider2D>().Where(c => Holds(c, origin)).OrderBy(c => c.transform.position.z).FirstOrDefault() };
		}

		static bool Holds(Collider2D c, Vector2 point){
			Vector3 at = c.transform.position;
			Vector3 scale = c.transform.localScale;
			return System.Math.Abs(point.x - at.x) <= c.size.x * scale.x / 2 && System.Math.Abs(point.y - at.y) <= c.size.y * scale.y / 2;
		}
	}
}
