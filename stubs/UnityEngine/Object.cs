// Stand-in for Unity's engine (UnityEngine), not the engine: objects, components and their lifecycle,
// as far as the game's scripts and the example's scenes use them. StandIn.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal string objectName;
		internal bool destroyed;

		public string name
		{
			get { return this is Component ? ((Component)this).gameObject.objectName : objectName; }
			set { if (this is Component) ((Component)this).gameObject.objectName = value; else objectName = value; }
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			return StandIn.Clone(source, source.transform.position, source.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			return StandIn.Clone(source, position, rotation);
		}

		// Destroyed at the end of the frame, as in Unity.
		public static void Destroy(Object obj)
		{
			if (obj != null) StandIn.destroyQueue.Add(obj);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;
		internal bool prefab;
		internal bool wasActive;
		/// <summary>
		/// This is a plain field, so any string is taken, while Unity throws when a tag that is not
		/// defined is set.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			objectName = name;
			AddComponent<Transform>();
			StandIn.objects.Add(this);
		}

		internal GameObject(string name, bool inScene)
		{
			objectName = name;
			if (inScene) StandIn.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool activeSelf { get { return self; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!self || destroyed) return false;
				Transform parent = transform.parent;
				return parent != null ? parent.gameObject.activeInHierarchy : !prefab;
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour) StandIn.Refresh(this);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T && !component.destroyed) return (T)component;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.OfType<T>().Where(c => !c.destroyed).ToArray();
		}

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			StandIn.RefreshTree(transform);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, true, options); }

		void SendMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component component in components.ToArray())
				{
					if (component is MonoBehaviour && StandIn.Call(component, methodName, hasValue, value)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true;

		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value) return;
				enabledSelf = value;
				StandIn.Refresh(gameObject);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			StandIn.coroutines.Add(coroutine);
			StandIn.Step(coroutine);
			return coroutine;
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object waitingFor;
		internal int yieldFrame;
		internal float resumeTime;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate
	{
	}

	public class Transform : Component
	{
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 position
		{
			// Parent scale is ignored here, unlike in Unity, where a parent's localScale also
			// scales and moves its children.
			get { return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * localPos; }
			set { localPos = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		// Keeps the world position and rotation, as Unity's parent setter does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPos = position;
				Quaternion worldRot = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = worldPos;
				rotation = worldRot;
				StandIn.RefreshTree(this);
			}
		}

		internal void Attach(Transform newParent)
		{
			parentTransform = newParent;
			newParent.children.Add(this);
		}

		/// <summary>
		/// This looks only at direct children with the exact name, while Unity's Find also takes
		/// paths such as a/b.
		/// </summary>
		public Transform Find(string childName)
		{
			foreach (Transform child in children)
			{
				if (child.name == childName) return child;
			}
			return null;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
