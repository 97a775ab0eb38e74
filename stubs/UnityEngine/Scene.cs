// Stand-in for the Unity player's scene and frame loop (UnityEngine): objects, components,
// transforms, messages and coroutines, with nothing rendered. A host builds the scene with
// Player.NewScene and new GameObject(...), then calls Player.Frame once for each frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original)
		{
			return ((GameObject)original).Clone();
		}

		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				gameObject.transform.SetParentLocal(null);
				Player.roots.Remove(gameObject);
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;

		public GameObject(string name) : this(name, true)
		{
		}

		// A prefab loaded from a bundle is outside the scene until it is instantiated.
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			transform = AddComponent<Transform>();
			if (inScene)
			{
				Player.roots.Add(this);
			}
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Player.All().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		// Calls the method of that name, private ones too, on every component, with the value or
		// with no argument when the method takes none.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
		}

		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name, true);
			copy.activeSelf = activeSelf;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Transform child in transform.children)
			{
				child.gameObject.Clone().transform.SetParentLocal(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		// Runs to the first yield now; Player.Frame resumes it on later frames.
		public void StartCoroutine(IEnumerator routine)
		{
			Player.Resume(routine);
		}
	}

	public enum Space
	{
		Self = 1
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Keeps the world position, rotation and scale, as setting a parent does in Unity.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				SetParentLocal(value);
				position = worldPosition;
				rotation = worldRotation;
				localScale = value == null ? worldScale : Vector3.Divide(worldScale, value.lossyScale);
			}
		}

		internal void SetParentLocal(Transform value)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			Player.roots.Remove(gameObject);
			parentTransform = value;
			if (value != null)
			{
				value.children.Add(this);
			}
			else if (gameObject.inScene)
			{
				Player.roots.Add(gameObject);
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
			set => localPosition = parent == null ? value : Vector3.Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public void Translate(float x, float y, float z)
		{
			position = position + rotation * new Vector3(x, y, z);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	/// <summary>The host's side of the player: the scene's root objects and the frame loop.</summary>
	public static class Player
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		private static List<IEnumerator> nextFrame = new List<IEnumerator>();
		private static List<IEnumerator> endOfFrame = new List<IEnumerator>();

		public static IReadOnlyList<GameObject> Roots => roots;

		public static void NewScene()
		{
			roots.Clear();
			nextFrame.Clear();
			endOfFrame.Clear();
		}

		internal static IEnumerable<GameObject> All()
		{
			return roots.ToArray().SelectMany(Tree);
		}

		private static IEnumerable<GameObject> Tree(GameObject gameObject)
		{
			return new[] { gameObject }.Concat(gameObject.transform.children.ToArray().SelectMany(child => Tree(child.gameObject)));
		}

		/// <summary>Runs one frame: Start on new components, Update, coroutines, LateUpdate, then
		/// the coroutines that wait for the end of the frame.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> live = All().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			live.ForEach(b => Call(b, "Update"));
			ResumeAll(ref nextFrame);
			live.ForEach(b => Call(b, "LateUpdate"));
			ResumeAll(ref endOfFrame);
		}

		private static void Call(MonoBehaviour behaviour, string method)
		{
			behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes)
				?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		private static void ResumeAll(ref List<IEnumerator> waiting)
		{
			List<IEnumerator> due = waiting;
			waiting = new List<IEnumerator>();
			due.ForEach(Resume);
		}

		// Bundles and downloads are read at once, so a WWW or an AssetBundleRequest is done by the
		// next frame, like a null.
		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				(routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add(routine);
			}
		}
	}
}
