// Stand-in for the Unity engine's player loop, coroutines and trigger physics, with Time and
// WaitForSeconds. A host calls Engine.Step for each frame of 0.02 s; the stand-ins report what a
// player would see or hear through Engine.Report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		/// <summary>Every GameObject not destroyed, prefabs kept out of play included.</summary>
		public static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary>The lines reported since the last Clear.</summary>
		public static readonly List<string> reports = new List<string>();
		/// <summary>Where a host shows the reported lines as they happen.</summary>
		public static Action<string> output;
		/// <summary>Set by Application.Quit: the host ends.</summary>
		public static bool quitRequested;

		internal static int frameCount;
		static readonly List<Routine> routines = new List<Routine>();
		static HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int wakeFrame;
		}

		public static void Report(string line) {
			reports.Add(line);
			if(output != null) output(line);
		}

		/// <summary>
		/// One frame: Start for new scripts, FixedUpdate, triggers, Update, then the coroutines due.
		/// </summary>
		public static void Step() {
			foreach(MonoBehaviour s in Scripts()) {
				if(s.enabledNow && !s.started) {
					s.started = true;
					s.Send("Start");
				}
			}
			foreach(MonoBehaviour s in Scripts()) if(s.enabledNow) s.Send("FixedUpdate");
			Triggers();
			foreach(MonoBehaviour s in Scripts()) if(s.enabledNow) s.Send("Update");
			foreach(Routine r in routines.ToArray()) {
				if(r.wakeFrame <= frameCount && routines.Contains(r)) Advance(r);
			}
			frameCount++;
		}

		/// <summary>Destroys every object and forgets all play, so a new scene can be built.</summary>
		public static void Clear() {
			foreach(GameObject g in objects.ToArray()) {
				if(!g.destroyed && g.transform.parent is null) Object.Destroy(g);
			}
			routines.Clear();
			touching.Clear();
			reports.Clear();
			quitRequested = false;
			Input.touches = new Touch[0];
		}

		static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach(GameObject g in objects) {
				if(!g.live) continue;
				foreach(Component c in g.components) {
					if(c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
				}
			}
			return scripts;
		}

		internal static MethodInfo FindMessage(Type type, string message) {
			string key = type.FullName + "." + message;
			MethodInfo method;
			if(!messages.TryGetValue(key, out method)) {
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[key] = method;
			}
			return method;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine();
			r.owner = owner;
			r.body = body;
			routines.Add(r);
			Advance(r);
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			routines.RemoveAll(r => ReferenceEquals(r.owner, owner));
		}

		static void Advance(Routine r) {
			if(!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			// yield return 0, 1 or null waits one frame; WaitForSeconds waits its time.
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			int frames = wait == null ? 1 : (int)Math.Ceiling(wait.seconds / Time.deltaTime - 0.001);
			r.wakeFrame = frameCount + Math.Max(1, frames);
		}

		// Two active sphere colliders that come to overlap each get OnTriggerEnter with the other.
		static void Triggers() {
			List<SphereCollider> colliders = new List<SphereCollider>();
			List<Vector3> centres = new List<Vector3>();
			foreach(GameObject g in objects) {
				SphereCollider c = g.live ? g.GetComponent<SphereCollider>() : null;
				if(c is null) continue;
				colliders.Add(c);
				centres.Add(g.transform.position);
			}
			HashSet<long> now = new HashSet<long>();
			List<SphereCollider> entered = new List<SphereCollider>();
			for(int i = 0; i < colliders.Count; i++) {
				for(int j = i + 1; j < colliders.Count; j++) {
					float reach = colliders[i].radius + colliders[j].radius;
					if((centres[i] - centres[j]).sqrMagnitude >= reach * reach) continue;
					long key = (long)Math.Min(colliders[i].id, colliders[j].id) << 32 | (uint)Math.Max(colliders[i].id, colliders[j].id);
					now.Add(key);
					if(!touching.Contains(key)) {
						entered.Add(colliders[i]);
						entered.Add(colliders[j]);
					}
				}
			}
			touching = now;
			for(int i = 0; i < entered.Count; i += 2) {
				Enter(entered[i], entered[i + 1]);
				Enter(entered[i + 1], entered[i]);
			}
		}

		static void Enter(Collider self, Collider other) {
			if(!self.gameObject.live || !other.gameObject.live) return;
			foreach(Component c in self.gameObject.components.ToArray()) {
				MonoBehaviour script = c as MonoBehaviour;
				if(script != null && script.enabledNow) script.Send("OnTriggerEnter", other);
			}
		}
	}

	public static class Time {
		public static float deltaTime { get { return 0.02f; } }
		public static float smoothDeltaTime { get { return 0.02f; } }
		public static float time { get { return Engine.frameCount * 0.02f; } }
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
