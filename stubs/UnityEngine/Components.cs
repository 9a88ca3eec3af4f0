// Stands in for the Unity engine: the engine's own components, physics, sound, assets and GUI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The camera of the live object tagged MainCamera.</summary>
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		internal override Component Copy() => new Renderer { enabled = enabled, material = new Material { color = material.color } };
	}

	/// <summary>Unit mass, no gravity.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool isKinematic;
		internal Vector3 itsForce;

		internal override Component Copy() => new Rigidbody { velocity = velocity, drag = drag, isKinematic = isKinematic };

		public void AddForce(Vector3 theForce) => itsForce += theForce;
	}

	/// <summary>A box of size around the object's position; its turn is not taken into account.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = Vector3.one;

		internal override Component Copy() => new Collider { enabled = enabled, size = size };

		internal Bounds bounds => new Bounds(transform.position, size);
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;

		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		/// <summary>The nearest collider that a sphere swept from theOrigin meets; colliders that hold the origin are skipped.</summary>
		public static bool SphereCast(Vector3 theOrigin, float theRadius, Vector3 theDirection, out RaycastHit theHit, float theMaxDistance)
		{
			var aHits = Cast(theOrigin, theRadius, theDirection, theMaxDistance);
			theHit = aHits.FirstOrDefault();
			return aHits.Length != 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 theOrigin, Vector3 theDirection, float theMaxDistance) => Cast(theOrigin, 0, theDirection, theMaxDistance);

		private static RaycastHit[] Cast(Vector3 theOrigin, float theRadius, Vector3 theDirection, float theMaxDistance)
		{
			var aRay = new Ray(theOrigin, theDirection);
			var aHits = new List<RaycastHit>();
			foreach (var aCollider in EngineHost.Colliders())
			{
				var aBounds = aCollider.bounds;
				aBounds.extents += Vector3.one * theRadius;
				if (!aBounds.Contains(theOrigin) && aBounds.IntersectRay(aRay, out var aDistance) && aDistance <= theMaxDistance)
					aHits.Add(new RaycastHit { collider = aCollider, distance = aDistance });
			}
			return aHits.OrderBy(h => h.distance).ToArray();
		}
	}

	/// <summary>
	/// Particles in world space that move and age by their energy. collidesWith is a mask of layers:
	/// a particle that meets a collider of those layers is removed, and its object gets
	/// OnParticleCollision with the collider's GameObject.
	/// </summary>
	public class ParticleEmitter : Component
	{
		public int collidesWith;
		internal List<Particle> itsParticles = new List<Particle>();

		internal struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float size;
			public float energy;
		}

		internal override Component Copy() => new ParticleEmitter { collidesWith = collidesWith };

		public int particleCount => itsParticles.Count;

		public void Emit(Vector3 thePosition, Vector3 theVelocity, float theSize, float theEnergy, Color theColor) =>
			itsParticles.Add(new Particle { position = thePosition, velocity = theVelocity, size = theSize, energy = theEnergy });

		public void ClearParticles() => itsParticles.Clear();
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string theName, int theSamples, int theChannels, int theFrequency, bool theStream) =>
			new AudioClip { name = theName, length = theSamples / (float)theFrequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		/// <summary>Plays when its object wakes.</summary>
		public bool playOnAwake = true;
		private bool isSounding;
		private float itsStartTime;

		internal override Component Copy() => new AudioSource { enabled = enabled, clip = clip, volume = volume, pitch = pitch, loop = loop, playOnAwake = playOnAwake };

		/// <summary>A sound that doesn't loop stops once its clip's length, at its pitch, has passed.</summary>
		public bool isPlaying => isSounding && (loop || Time.time < itsStartTime + clip.length / pitch);

		public void Play()
		{
			isSounding = true;
			itsStartTime = Time.time;
		}

		public void Stop() => isSounding = false;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Texture2D : Object
	{
		public Texture2D(int theWidth, int theHeight) { }
	}

	public class TextAsset : Object
	{
		public TextAsset(string theText) => text = theText;

		public string text { get; }
	}

	public class GUIStyle { }

	/// <summary>Keeps what each frame draws, with its place on the screen, for the host to show.</summary>
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void Label(Rect thePosition, string theText, GUIStyle theStyle) => Draw(thePosition, theText);

		public static void DrawTexture(Rect thePosition, Texture2D theImage) => Draw(thePosition, theImage ? "[" + theImage.name + "]" : "[]");

		private static void Draw(Rect thePosition, string theText) =>
			EngineHost.itsDraws.Add((theText, matrix.MultiplyPoint3x4(new Vector3(thePosition.x, thePosition.y, 0))));
	}

	public static class Screen
	{
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 600;

		public static void SetResolution(int theWidth, int theHeight, bool theFullscreen)
		{
			width = theWidth;
			height = theHeight;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => EngineHost.Step;
		public static float smoothDeltaTime => EngineHost.Step;
		public static float maximumDeltaTime => 0.3333333f;
	}

	/// <summary>Reads the keys that the host holds this frame through the project's button table.</summary>
	public static class Input
	{
		internal static Dictionary<string, string[]> itsTable = new Dictionary<string, string[]>();
		internal static HashSet<string> itsKeys = new HashSet<string>();
		internal static HashSet<string> itsLastKeys = new HashSet<string>();

		private static string[] Keys(string theName) =>
			itsTable.TryGetValue(theName, out var aKeys) ? aKeys : throw new ArgumentException("Input Button " + theName + " is not setup.");

		public static bool GetButton(string theName) => Keys(theName).Any(itsKeys.Contains);
		public static bool GetButtonDown(string theName) => Keys(theName).Any(GetKeyDown);
		public static bool GetKeyDown(string theKey) => itsKeys.Contains(theKey) && !itsLastKeys.Contains(theKey);

		/// <summary>An axis names its negative key, then its positive one.</summary>
		public static float GetAxis(string theName)
		{
			var aKeys = Keys(theName);
			return (itsKeys.Contains(aKeys[1]) ? 1 : 0) - (itsKeys.Contains(aKeys[0]) ? 1 : 0);
		}
	}

	/// <summary>Keeps its values in PlayerPrefs.txt in the working folder, one "key value" a line.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> itsValues;
		private const string itsPath = "PlayerPrefs.txt";

		private static Dictionary<string, string> Values() => itsValues ??= System.IO.File.Exists(itsPath)
			? System.IO.File.ReadAllLines(itsPath).Where(l => l.Contains(' ')).ToDictionary(l => l.Substring(0, l.IndexOf(' ')), l => l.Substring(l.IndexOf(' ') + 1))
			: new Dictionary<string, string>();

		internal static void Reload() => itsValues = null;

		public static string GetString(string theKey, string theDefault) => Values().TryGetValue(theKey, out var aValue) ? aValue : theDefault;
		public static int GetInt(string theKey, int theDefault) => int.TryParse(GetString(theKey, null), out var aValue) ? aValue : theDefault;
		public static void SetInt(string theKey, int theValue) => SetString(theKey, theValue.ToString());

		public static void SetString(string theKey, string theValue)
		{
			Values()[theKey] = theValue;
			System.IO.File.WriteAllLines(itsPath, itsValues.Select(p => p.Key + " " + p.Value));
		}
	}

	public static class Application
	{
		public static bool isEditor { get; internal set; }

		public static void Quit() => EngineHost.hasQuit = true;
	}
}
