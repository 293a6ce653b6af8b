// Stand-in for the Unity engine (not rebuilt here): the player loop. Scenes come from the host's
// builders, since the scene files are missing; the host runs the frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>
		/// The host's builder of each scene, by build index.
		/// </summary>
		public static System.Action[] builders;
		/// <summary>
		/// Told of each change a player would see or hear: the object it happened on, if any, and what.
		/// </summary>
		public static System.Action<GameObject, string> changed;
		/// <summary>
		/// The game clock, in seconds.
		/// </summary>
		public static float time { get; private set; }
		internal static List<Coroutine> routines = new List<Coroutine>();
		static int pending = -1;
		static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadScene(int index){
			pending = index;
		}

		/// <summary>
		/// Runs one frame of 1/60 s: Start where it is due, Update, the coroutines, then a scene load
		/// asked for during the frame.
		/// </summary>
		public static void Frame(){
			time += 1f / 60;
			List<MonoBehaviour> scripts = GameObject.all.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in scripts.Where(Running).Where(b => !b.started).ToList()){
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in scripts){
				if (Running(b)) Call(b, "Update");
			}
			foreach (Coroutine c in routines.ToList()){
				if (routines.Contains(c) && time >= c.resumeAt) Step(c);
			}
			if (pending < 0) return;
			foreach (GameObject g in GameObject.all) g.alive = false;
			GameObject.all.Clear();
			routines.Clear();
			Application.loadedLevel = pending;
			Tell(null, "scene " + pending + " loaded");
			// Building the scene is no change that a player sees.
			System.Action<GameObject, string> told = changed;
			changed = null;
			builders[pending]();
			changed = told;
			pending = -1;
			foreach (GameObject g in GameObject.all.ToList()) g.SendMessage("Awake");
		}

		static bool Running(MonoBehaviour b){
			return b.gameObject.alive && b.gameObject.activeInHierarchy;
		}

		internal static Coroutine Run(Component owner, IEnumerator routine){
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Step(c);
			return c;
		}

		/// <summary>
		/// Runs a coroutine to its next yield; a WaitForSeconds counts on the game clock, anything
		/// else waits a frame.
		/// </summary>
		static void Step(Coroutine c){
			if (!c.owner.gameObject.alive || !c.routine.MoveNext()){
				routines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = time + (wait == null ? 0 : wait.seconds);
		}

		internal static void Call(MonoBehaviour b, string method){
			(System.Type, string) key = (b.GetType(), method);
			if (!methods.TryGetValue(key, out MethodInfo m)){
				m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m != null && b.gameObject.alive) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static void Tell(GameObject g, string what){
			if (changed != null) changed(g, what);
		}
	}
}
