// Stands in for the Unity engine: objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool isDestroyed;
		private string itsName;

		public virtual string name { get => itsName; set => itsName = value; }

		public static implicit operator bool(Object theObject) => !ReferenceEquals(theObject, null) && !theObject.isDestroyed;

		public static T Instantiate<T>(T theOriginal) where T : Object
		{
			var aObject = theOriginal as GameObject ?? ((Component)(Object)theOriginal).gameObject;
			return Instantiate(theOriginal, aObject.transform.position, aObject.transform.rotation);
		}

		/// <summary>Copies a GameObject, or the GameObject of a component, with its children; the copy is live at once.</summary>
		public static T Instantiate<T>(T theOriginal, Vector3 thePosition, Quaternion theRotation) where T : Object
		{
			var aOriginal = theOriginal as GameObject ?? ((Component)(Object)theOriginal).gameObject;
			var aMap = new Dictionary<Object, Object>();
			var aCopy = EngineHost.CopyTree(aOriginal, aMap);
			aCopy.name = aOriginal.name + "(Clone)";
			aCopy.transform.position = thePosition;
			aCopy.transform.rotation = theRotation;
			EngineHost.Awaken(aCopy);
			return (T)aMap[theOriginal];
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object theObject) => EngineHost.itsDestroys.Add(theObject);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal readonly List<Component> itsComponents = new List<Component>();
		internal bool isLive;

		public GameObject(string theName)
		{
			name = theName;
			AddComponent<Transform>();
			EngineHost.Register(this);
		}

		public GameObject() : this("New Game Object") { }

		internal GameObject(string theName, bool theUnregistered) => name = theName;

		public Transform transform => (Transform)itsComponents[0];

		public T AddComponent<T>() where T : Component, new() => (T)EngineHost.Attach(this, new T());

		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;

		public Component GetComponent(Type theType) => itsComponents.Find(theType.IsInstanceOfType);

		public void SendMessage(string theMethod, object theValue, SendMessageOptions theOptions)
		{
			if (!EngineHost.Send(this, theMethod, theValue) && theOptions == SendMessageOptions.RequireReceiver)
				EngineHost.Print("SendMessage " + theMethod + " has no receiver!");
		}

		public void BroadcastMessage(string theMethod, object theValue = null, SendMessageOptions theOptions = SendMessageOptions.RequireReceiver)
		{
			if (!Broadcast(theMethod, theValue) && theOptions == SendMessageOptions.RequireReceiver)
				EngineHost.Print("BroadcastMessage " + theMethod + " has no receiver!");
		}

		public void BroadcastMessage(string theMethod, SendMessageOptions theOptions) => BroadcastMessage(theMethod, null, theOptions);

		private bool Broadcast(string theMethod, object theValue)
		{
			var isReceived = EngineHost.Send(this, theMethod, theValue);
			foreach (var aChild in transform.itsChildren.ToArray()) isReceived |= aChild.gameObject.Broadcast(theMethod, theValue);
			return isReceived;
		}

		/// <summary>A live object of that name, at any depth.</summary>
		public static GameObject Find(string theName) => EngineHost.itsObjects.Find(o => o.name == theName && !o.isDestroyed);

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string theTag) => EngineHost.itsObjects.Find(o => o.tag == theTag && !o.isDestroyed);
	}

	public class Component : Object
	{
		internal GameObject itsGameObject;

		public GameObject gameObject => itsGameObject;
		public Transform transform => itsGameObject.transform;
		public override string name { get => itsGameObject.name; set => itsGameObject.name = value; }

		public T GetComponent<T>() where T : class => itsGameObject.GetComponent<T>();
		public Component GetComponent(Type theType) => itsGameObject.GetComponent(theType);

		public void SendMessage(string theMethod, object theValue, SendMessageOptions theOptions) => itsGameObject.SendMessage(theMethod, theValue, theOptions);
		public void BroadcastMessage(string theMethod, SendMessageOptions theOptions) => itsGameObject.BroadcastMessage(theMethod, theOptions);

		/// <summary>A copy for Instantiate: a script gets a new instance, the engine's own parts a field-by-field copy.</summary>
		internal virtual Component Copy() => (Component)Activator.CreateInstance(GetType());
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool isAwake;
		internal bool isStarted;

		/// <summary>
		/// Returns nothing, unlike Unity, which returns a Coroutine that can be yielded or stopped.
		/// </summary>
		public void StartCoroutine(IEnumerator theRoutine) => EngineHost.StartCoroutine(this, theRoutine);

		public static void print(object theMessage) => EngineHost.Print(theMessage?.ToString());
	}

	public class WaitForSeconds
	{
		internal readonly float itsSeconds;

		public WaitForSeconds(float theSeconds) => itsSeconds = theSeconds;
	}

	/// <summary>Position and rotation; no scale.</summary>
	public sealed class Transform : Component
	{
		private Transform itsParent;
		internal readonly List<Transform> itsChildren = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		internal override Component Copy() => new Transform { localPosition = localPosition, localRotation = localRotation };

		/// <summary>Keeps the world position and rotation, as the engine does.</summary>
		public Transform parent
		{
			get => itsParent;
			set
			{
				var aPosition = position;
				var aRotation = rotation;
				itsParent?.itsChildren.Remove(this);
				itsParent = value;
				itsParent?.itsChildren.Add(this);
				position = aPosition;
				rotation = aRotation;
			}
		}

		public Vector3 position
		{
			get => itsParent ? itsParent.TransformPoint(localPosition) : localPosition;
			set => localPosition = itsParent ? itsParent.InverseTransformPoint(value) : value;
		}

		public Quaternion rotation
		{
			get => itsParent ? itsParent.rotation * localRotation : localRotation;
			set => localRotation = itsParent ? Quaternion.Inverse(itsParent.rotation) * value : value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public int childCount => itsChildren.Count;

		/// <summary>
		/// Only direct children are searched and the name is compared whole, unlike Unity, which
		/// reads a name with slashes as a path down the hierarchy.
		/// </summary>
		public Transform Find(string theName) => itsChildren.Find(t => t.name == theName);
		public Transform GetChild(int theIndex) => itsChildren[theIndex];

		public void Translate(Vector3 theTranslation) => position += rotation * theTranslation;

		public Vector3 TransformPoint(Vector3 thePoint) => position + rotation * thePoint;
		public Vector3 TransformDirection(Vector3 theDirection) => rotation * theDirection;
		public Vector3 InverseTransformPoint(Vector3 thePoint) => Quaternion.Inverse(rotation) * (thePoint - position);
		public Vector3 InverseTransformDirection(Vector3 theDirection) => Quaternion.Inverse(rotation) * theDirection;
	}
}
