// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform): a plain replacement so the game's scripts run without Unity. Scenes are built in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	public class Object {
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		public string name;

		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool(Object obj) {
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aLive = a, bLive = b;
			return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		/// <summary>
		/// Copies a GameObject with its children and components; references inside the copied
		/// hierarchy point at the copies. Awake and OnEnable run on the copy if it is active.
		/// </summary>
		public static Object Instantiate(Object original) {
			// Only a GameObject can be copied in this stub; any other Object throws an
			// InvalidCastException, while Unity's Instantiate also takes a component, copies its
			// GameObject and returns the copied component.
			return ((GameObject)original).Clone();
		}

		public static void Destroy(Object obj) {
			// This stub destroys at once, so OnDisable runs and the object counts as null straight
			// away; Unity waits until the end of the current frame.
			obj.Remove();
		}

		internal virtual void Remove() {
			destroyed = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		readonly Transform ownTransform = new Transform();
		bool active = true;
		// Whether the scripts currently count as enabled (active in the hierarchy).
		internal bool live = true;
		public int layer;

		/// <summary>
		/// A GameObject made without a name is called "GameObject" in this stub, unlike Unity,
		/// which names it "New Game Object".
		/// </summary>
		public GameObject(string name = "GameObject") {
			this.name = name;
			Add(ownTransform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Add(component);
			if(live) component.Activate();
			return component;
		}

		void Add(Component component) {
			component.owner = this;
			component.name = name;
			components.Add(component);
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components) {
				T found = c as T;
				if(found != null) return found;
			}
			return null;
		}

		public void SetActive(bool value) {
			active = value;
			Refresh();
		}

		// Runs Awake, OnEnable and OnDisable where this object or its children change state.
		internal void Refresh() {
			bool now = activeInHierarchy;
			if(now != live) {
				live = now;
				foreach(Component c in components.ToArray()) {
					if(now && live) c.Activate();
					else if(!now) c.Deactivate();
				}
			}
			foreach(Transform child in transform.children.ToArray()) child.gameObject.Refresh();
		}

		internal override void Remove() {
			destroyed = true;
			Refresh();
			foreach(Component c in components) c.destroyed = true;
			foreach(Transform child in transform.children.ToArray()) child.gameObject.Remove();
			transform.Detach();
			Engine.objects.Remove(this);
		}

		internal GameObject Clone() {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(null, copies);
			foreach(KeyValuePair<Object, Object> pair in copies) {
				// Private fields marked SerializeField keep their defaults on the copy in this
				// stub, while Unity copies them as well.
				if(pair.Key is GameObject || pair.Key is Transform) continue;
				// Public fields are what Unity serialises and copies.
				foreach(FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object value = field.GetValue(pair.Key);
					Object inside;
					if(value is Object && copies.TryGetValue((Object)value, out inside)) value = inside;
					field.SetValue(pair.Value, value);
				}
			}
			copy.Refresh();
			return copy;
		}

		GameObject CopyTree(Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(name);
			copy.active = active;
			copy.live = false;
			copy.layer = layer;
			copies[this] = copy;
			copies[transform] = copy.transform;
			copy.transform.CopyLocal(transform, parent);
			foreach(Component c in components) {
				if(c is Transform) continue;
				Component made = (Component)Activator.CreateInstance(c.GetType());
				copy.Add(made);
				copies[c] = made;
			}
			foreach(Transform child in transform.children) child.gameObject.CopyTree(copy.transform, copies);
			return copy;
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public AudioSource audio { get { return owner.GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return owner.GetComponent<Rigidbody>(); } }

		internal virtual void Activate() {
		}

		internal virtual void Deactivate() {
		}

		internal override void Remove() {
			Deactivate();
			destroyed = true;
			owner.components.Remove(this);
		}
	}

	/// <summary>
	/// Script base: the messages (Awake, OnEnable, OnDisable, Start, Update, FixedUpdate,
	/// OnTriggerEnter) are found by name, as Unity finds them.
	/// </summary>
	public class MonoBehaviour : Component {
		bool awoken;
		internal bool enabledNow;
		internal bool started;

		/// <summary>
		/// Runs the routine at once up to its first yield; the frame loop resumes it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}

		internal override void Activate() {
			if(!awoken) {
				awoken = true;
				Send("Awake");
			}
			if(!destroyed && owner.live && !enabledNow) {
				enabledNow = true;
				Send("OnEnable");
			}
		}

		internal override void Deactivate() {
			if(enabledNow) {
				enabledNow = false;
				Send("OnDisable");
				Engine.StopCoroutines(this);
			}
		}

		internal void Send(string message, params object[] args) {
			MethodInfo method = Engine.FindMessage(GetType(), message);
			if(method == null) return;
			// An exception thrown by a message is rethrown to the caller and ends the frame,
			// unlike Unity, which logs it and goes on with the other scripts.
			try {
				method.Invoke(this, args);
			} catch(TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public enum Space { World, Self }

	/// <summary>
	/// World position and rotation follow the parent's moves and turns; scale stays local.
	/// </summary>
	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 localPosition = Vector3.zero;
		Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Detach();
				parentTransform = value;
				if(value is not null) value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				gameObject.Refresh();
			}
		}

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) {
			Quaternion turn = Quaternion.Euler(eulerAngles);
			if(relativeTo == Space.Self) {
				localRotation = localRotation * turn;
			} else {
				rotation = turn * rotation;
			}
		}

		internal void Detach() {
			if(parentTransform is not null) parentTransform.children.Remove(this);
			parentTransform = null;
		}

		internal void CopyLocal(Transform original, Transform newParent) {
			parentTransform = newParent;
			if(newParent is not null) newParent.children.Add(this);
			localPosition = original.localPosition;
			localRotation = original.localRotation;
			localScale = original.localScale;
		}
	}
}
