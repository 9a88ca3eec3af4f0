// Stands in for the Unity engine: the loop that wakes the scene and runs its frames. The host
// (example/ or a test) builds the scene objects and prefabs, then calls Wake and Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Game time of one frame, fixed so that every run repeats.</summary>
		public const float Step = 0.02f;

		/// <summary>Where print() lines and the exceptions of scripts go.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static bool hasQuit;

		internal static readonly List<GameObject> itsObjects = new List<GameObject>();
		internal static readonly List<Object> itsDestroys = new List<Object>();
		internal static readonly List<(string, Vector3)> itsDraws = new List<(string, Vector3)>();
		private static readonly List<Routine> itsRoutines = new List<Routine>();
		private static HashSet<(Collider, Collider)> itsContacts = new HashSet<(Collider, Collider)>();
		private static readonly Dictionary<(Type, string), MethodInfo> itsMethods = new Dictionary<(Type, string), MethodInfo>();
		private static bool isSceneAwake;
		private static int itsFrame;

		private class Routine
		{
			public MonoBehaviour itsOwner;
			public IEnumerator itsBody;
			public int itsResumeFrame;
			public float itsResumeTime;
		}

		/// <summary>The live objects, in the order they were made.</summary>
		public static IReadOnlyList<GameObject> Objects => itsObjects;

		/// <summary>What the last frame's OnGUI drew: each label text or [texture name], with its place on the screen.</summary>
		public static IReadOnlyList<(string, Vector3)> Draws => itsDraws;

		public static bool editor { get => Application.isEditor; set => Application.isEditor = value; }

		/// <summary>Ends the scene that runs and starts anew at time 0.</summary>
		public static void Reset()
		{
			foreach (var aObject in itsObjects) MarkDestroyed(aObject);
			itsObjects.Clear();
			itsDestroys.Clear();
			itsRoutines.Clear();
			itsContacts.Clear();
			itsDraws.Clear();
			isSceneAwake = false;
			hasQuit = false;
			itsFrame = 0;
			Time.time = 0;
			// Seeded with a fixed value, so Random gives the same numbers on every run, unlike
			// Unity, whose seed differs from run to run.
			Random.itsSource = new System.Random(1);
			Input.itsKeys.Clear();
			Screen.SetResolution(800, 600, false);
			PlayerPrefs.Reload();
		}

		/// <summary>The input settings: a line a button, "NAME KEY", or an axis, "NAME NEGATIVE POSITIVE".</summary>
		public static void LoadInput(string theTable) => Input.itsTable = theTable.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
			.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToDictionary(w => w[0], w => w.Skip(1).ToArray());

		/// <summary>Takes an object and its children out of the scene: no Awake, no Update, not found.</summary>
		public static void Prefab(GameObject theObject)
		{
			theObject.isLive = false;
			itsObjects.Remove(theObject);
			foreach (var aChild in theObject.transform.itsChildren) Prefab(aChild.gameObject);
		}

		/// <summary>Wakes the scene as a whole: every Awake, then every Start.</summary>
		public static void Wake()
		{
			isSceneAwake = true;
			foreach (var aBehaviour in Behaviours().ToArray()) Awake(aBehaviour);
			PlayOnAwake(Parts<AudioSource>());
			StartNew();
		}

		/// <summary>One frame, with theKeys held.</summary>
		public static void Frame(params string[] theKeys)
		{
			++itsFrame;
			Time.time = (float)(itsFrame * (double)Step);
			Input.itsLastKeys = Input.itsKeys;
			Input.itsKeys = new HashSet<string>(theKeys);
			StartNew();
			// Time moves by exactly Step each frame and FixedUpdate runs exactly once per frame,
			// unlike Unity, where frame time varies and FixedUpdate may run zero or several times
			// in one frame.
			Call("FixedUpdate");
			MoveBodies();
			Call("Update");
			foreach (var aRoutine in itsRoutines.ToArray())
			{
				if (aRoutine.itsOwner.isDestroyed) itsRoutines.Remove(aRoutine);
				else if (aRoutine.itsResumeFrame <= itsFrame && aRoutine.itsResumeTime <= Time.time && !Resume(aRoutine)) itsRoutines.Remove(aRoutine);
			}
			Call("LateUpdate");
			MoveParticles();
			itsDraws.Clear();
			foreach (var aBehaviour in Behaviours().ToArray())
			{
				GUI.matrix = Matrix4x4.identity;
				// OnGUI runs once per frame here, with GUI.matrix reset for each behaviour, unlike
				// Unity, which calls it once per GUI event and so often several times a frame.
				if (aBehaviour.enabled && aBehaviour.isStarted) Invoke(aBehaviour, "OnGUI", null, false);
			}
			foreach (var aObject in itsDestroys.ToArray())
			{
				if (aObject is GameObject aGameObject)
				{
					aGameObject.transform.parent?.itsChildren.Remove(aGameObject.transform);
					MarkDestroyed(aGameObject);
				}
				else if (aObject is Component aComponent)
				{
					aComponent.isDestroyed = true;
					aComponent.gameObject.itsComponents.Remove(aComponent);
				}
			}
			itsDestroys.Clear();
			itsObjects.RemoveAll(o => o.isDestroyed);
		}

		internal static void Print(string theLine) => Output(theLine);

		internal static void Register(GameObject theObject)
		{
			theObject.isLive = true;
			itsObjects.Add(theObject);
		}

		internal static Component Attach(GameObject theObject, Component theComponent)
		{
			theComponent.itsGameObject = theObject;
			theObject.itsComponents.Add(theComponent);
			if (isSceneAwake && theObject.isLive && theComponent is MonoBehaviour aBehaviour) Awake(aBehaviour);
			return theComponent;
		}

		/// <summary>
		/// Copies a tree of objects: scripts' public fields that are not [NonSerialized], arrays
		/// cloned, references inside the tree pointed at the copies.
		/// </summary>
		internal static GameObject CopyTree(GameObject theOriginal, Dictionary<Object, Object> theMap)
		{
			var aCopy = CopyObjects(theOriginal, theMap);
			foreach (var aPair in theMap.ToArray())
			{
				if (!(aPair.Key is MonoBehaviour)) continue;
				for (var aType = aPair.Key.GetType(); aType != typeof(MonoBehaviour); aType = aType.BaseType)
				{
					foreach (var aField in aType.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					{
						if (aField.IsDefined(typeof(NonSerializedAttribute))) continue;
						var aValue = aField.GetValue(aPair.Key);
						if (aValue is Array aArray)
						{
							var aClone = (Array)aArray.Clone();
							for (var aIndex = 0; aIndex < aClone.Length; ++aIndex) aClone.SetValue(Mapped(aClone.GetValue(aIndex), theMap), aIndex);
							aValue = aClone;
						}
						// Only public fields without [NonSerialized] are copied and only arrays
						// are cloned, so private [SerializeField] fields keep their defaults and
						// lists or plain serializable objects stay shared with the original,
						// unlike Unity, which copies serialized private fields and deep-copies
						// serializable lists and classes.
						aField.SetValue(aPair.Value, Mapped(aValue, theMap));
					}
				}
			}
			return aCopy;
		}

		private static object Mapped(object theValue, Dictionary<Object, Object> theMap) =>
			theValue is Object aObject && theMap.TryGetValue(aObject, out var aCopy) ? aCopy : theValue;

		private static GameObject CopyObjects(GameObject theOriginal, Dictionary<Object, Object> theMap)
		{
			var aCopy = new GameObject(theOriginal.name, true) { tag = theOriginal.tag, layer = theOriginal.layer };
			theMap[theOriginal] = aCopy;
			foreach (var aComponent in theOriginal.itsComponents)
			{
				var aClone = aComponent.Copy();
				aClone.itsGameObject = aCopy;
				aCopy.itsComponents.Add(aClone);
				theMap[aComponent] = aClone;
			}
			foreach (var aChild in theOriginal.transform.itsChildren)
			{
				var aChildCopy = CopyObjects(aChild.gameObject, theMap).transform;
				var aLocal = (aChild.localPosition, aChild.localRotation);
				aChildCopy.parent = aCopy.transform;
				(aChildCopy.localPosition, aChildCopy.localRotation) = aLocal;
			}
			return aCopy;
		}

		/// <summary>Makes a copied tree live and runs its Awakes at once, then plays its sounds that play on awake.</summary>
		internal static void Awaken(GameObject theRoot)
		{
			var aObjects = Tree(theRoot).ToArray();
			foreach (var aObject in aObjects) Register(aObject);
			if (!isSceneAwake) return;
			foreach (var aBehaviour in aObjects.SelectMany(o => o.itsComponents).OfType<MonoBehaviour>().ToArray()) Awake(aBehaviour);
			PlayOnAwake(aObjects.SelectMany(o => o.itsComponents).OfType<AudioSource>());
		}

		private static void PlayOnAwake(IEnumerable<AudioSource> theSources)
		{
			foreach (var aSource in theSources.ToArray()) if (aSource.enabled && aSource.playOnAwake) aSource.Play();
		}

		private static IEnumerable<GameObject> Tree(GameObject theRoot) =>
			new[] { theRoot }.Concat(theRoot.transform.itsChildren.SelectMany(t => Tree(t.gameObject)));

		private static void MarkDestroyed(GameObject theObject)
		{
			foreach (var aObject in Tree(theObject))
			{
				aObject.isDestroyed = true;
				foreach (var aComponent in aObject.itsComponents) aComponent.isDestroyed = true;
			}
		}

		private static IEnumerable<MonoBehaviour> Behaviours() =>
			itsObjects.ToArray().Where(o => !o.isDestroyed).SelectMany(o => o.itsComponents.ToArray()).OfType<MonoBehaviour>();

		internal static IEnumerable<T> Parts<T>() where T : Component =>
			itsObjects.Where(o => !o.isDestroyed).SelectMany(o => o.itsComponents).OfType<T>();

		internal static Collider[] Colliders() => Parts<Collider>().Where(c => c.enabled).ToArray();

		private static void Awake(MonoBehaviour theBehaviour)
		{
			if (theBehaviour.isAwake) return;
			theBehaviour.isAwake = true;
			Invoke(theBehaviour, "Awake", null, false);
		}

		/// <summary>Start, plain or a coroutine, for every behaviour that has not had it.</summary>
		private static void StartNew()
		{
			MonoBehaviour[] aNew;
			// Disabled behaviours get Start too, unlike Unity, which calls Start only once a
			// script is enabled.
			while ((aNew = Behaviours().Where(b => b.isAwake && !b.isStarted).ToArray()).Length != 0)
			{
				foreach (var aBehaviour in aNew)
				{
					aBehaviour.isStarted = true;
					if (Invoke(aBehaviour, "Start", null, false) is IEnumerator aRoutine) StartCoroutine(aBehaviour, aRoutine);
				}
			}
		}

		private static void Call(string theMethod)
		{
			foreach (var aBehaviour in Behaviours().ToArray())
				if (aBehaviour.enabled && aBehaviour.isStarted && !aBehaviour.isDestroyed) Invoke(aBehaviour, theMethod, null, false);
		}

		internal static void StartCoroutine(MonoBehaviour theOwner, IEnumerator theBody)
		{
			var aRoutine = new Routine { itsOwner = theOwner, itsBody = theBody };
			if (Resume(aRoutine)) itsRoutines.Add(aRoutine);
		}

		/// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time.</summary>
		private static bool Resume(Routine theRoutine)
		{
			try
			{
				if (!theRoutine.itsBody.MoveNext()) return false;
			}
			catch (Exception aError)
			{
				Report(aError);
				return false;
			}
			theRoutine.itsResumeFrame = itsFrame + 1;
			// Any yielded value other than WaitForSeconds waits just one frame, unlike Unity,
			// which gives other yield instructions, such as a nested coroutine, their own waits.
			theRoutine.itsResumeTime = theRoutine.itsBody.Current is WaitForSeconds aWait ? Time.time + aWait.itsSeconds : 0;
			return true;
		}

		/// <summary>Calls the method of that name on every component of the object that has it; true when one had it.</summary>
		internal static bool Send(GameObject theObject, string theMethod, object theValue)
		{
			var isReceived = false;
			foreach (var aComponent in theObject.itsComponents.ToArray())
			{
				if (Method(aComponent.GetType(), theMethod) == null) continue;
				isReceived = true;
				Invoke(aComponent, theMethod, theValue, true);
			}
			return isReceived;
		}

		private static MethodInfo Method(Type theType, string theName)
		{
			if (!itsMethods.TryGetValue((theType, theName), out var aMethod))
			{
				for (var aType = theType; aMethod == null && aType != null; aType = aType.BaseType)
					aMethod = aType.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == theName && m.GetParameters().Length <= 1);
				itsMethods[(theType, theName)] = aMethod;
			}
			return aMethod;
		}

		/// <summary>An exception in a script's callback is printed and the frame goes on; in a message it goes to the sender.</summary>
		private static object Invoke(Component theTarget, string theMethod, object theValue, bool isMessage)
		{
			var aMethod = Method(theTarget.GetType(), theMethod);
			if (aMethod == null) return null;
			var aArguments = aMethod.GetParameters().Length == 1 ? new[] { theValue } : null;
			if (isMessage) return aMethod.Invoke(theTarget, BindingFlags.DoNotWrapExceptions, null, aArguments, null);
			try
			{
				return aMethod.Invoke(theTarget, BindingFlags.DoNotWrapExceptions, null, aArguments, null);
			}
			catch (Exception aError)
			{
				Report(aError);
				return null;
			}
		}

		private static void Report(Exception theError) =>
			Print(theError.GetType().Name + ": " + theError.Message + " " + theError.StackTrace?.Split('\n')[0].Trim());

		private static Rigidbody Body(Collider theCollider)
		{
			for (var aTransform = theCollider.transform; aTransform; aTransform = aTransform.parent)
				if (aTransform.GetComponent<Rigidbody>() is Rigidbody aBody) return aBody;
			return null;
		}

		/// <summary>Moves the bodies, then sends OnCollisionEnter, Stay and Exit for the overlaps where one body moves.</summary>
		private static void MoveBodies()
		{
			foreach (var aBody in Parts<Rigidbody>().ToArray())
			{
				if (!aBody.isKinematic)
				{
					// No gravity is added here, and overlaps push nothing apart and only send
					// messages, unlike Unity's physics, which applies gravity to bodies that use
					// it and resolves collisions.
					aBody.velocity = (aBody.velocity + aBody.itsForce * Step) * Mathf.Max(0, 1 - aBody.drag * Step);
					aBody.transform.position += aBody.velocity * Step;
				}
				aBody.itsForce = Vector3.zero;
			}
			var aColliders = Colliders();
			var aBodies = aColliders.Select(Body).ToArray();
			var aBounds = aColliders.Select(c => c.bounds).ToArray();
			var aContacts = new HashSet<(Collider, Collider)>();
			for (var i = 0; i < aColliders.Length; ++i)
			{
				if (aBodies[i] == null || aBodies[i].isKinematic) continue;
				for (var j = 0; j < aColliders.Length; ++j)
				{
					var isMoving = aBodies[j] != null && !aBodies[j].isKinematic;
					if (aBodies[j] == aBodies[i] || (isMoving && j < i)) continue;
					var a = aBounds[i];
					var b = aBounds[j];
					// Contacts come from overlapping axis-aligned bounds, not from the colliders'
					// real shapes as in Unity.
					if (Math.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x && Math.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y
						&& Math.Abs(a.center.z - b.center.z) < a.extents.z + b.extents.z) aContacts.Add((aColliders[i], aColliders[j]));
				}
			}
			foreach (var aContact in aContacts) Touch(aContact, itsContacts.Contains(aContact) ? "OnCollisionStay" : "OnCollisionEnter");
			foreach (var aContact in itsContacts) if (!aContacts.Contains(aContact)) Touch(aContact, "OnCollisionExit");
			itsContacts = aContacts;
		}

		private static void Touch((Collider, Collider) theContact, string theMethod)
		{
			var (a, b) = theContact;
			foreach (var (aSelf, aOther) in new[] { (a, b), (b, a) })
			{
				if (aSelf.isDestroyed) continue;
				foreach (var aBehaviour in aSelf.gameObject.itsComponents.OfType<MonoBehaviour>().ToArray())
					Invoke(aBehaviour, theMethod, new Collision { collider = aOther }, false);
			}
		}

		private static void MoveParticles()
		{
			var aColliders = Colliders();
			foreach (var aEmitter in Parts<ParticleEmitter>().ToArray())
			{
				var aTargets = aColliders.Where(c => (aEmitter.collidesWith & (1 << c.gameObject.layer)) != 0).ToArray();
				var aLiving = new List<ParticleEmitter.Particle>();
				foreach (var aParticle in aEmitter.itsParticles)
				{
					var aMoved = aParticle;
					aMoved.energy -= Step;
					aMoved.position += aMoved.velocity * Step;
					if (aMoved.energy <= 0) continue;
					var aHit = aTargets.FirstOrDefault(c => { var aBounds = c.bounds; aBounds.extents += Vector3.one * (aMoved.size * 0.5f); return aBounds.Contains(aMoved.position); });
					if (aHit == null) aLiving.Add(aMoved);
					else if (!aHit.isDestroyed)
					{
						foreach (var aBehaviour in aEmitter.gameObject.itsComponents.OfType<MonoBehaviour>().ToArray())
							Invoke(aBehaviour, "OnParticleCollision", aHit.gameObject, false);
					}
				}
				aEmitter.itsParticles = aLiving;
			}
		}
	}
}
