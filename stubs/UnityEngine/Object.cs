/*
 * Stand-in for the Unity engine's object model, written from what the scripts in src/ call; it is
 * not the engine. Objects live in one scene (Engine.objects), positions are world positions, and
 * a destroyed object compares equal to null and converts to false, as the scripts expect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661 // == keeps the engine's null rule; Equals stays by reference

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		static bool Alive(Object o)
		{
			return o is not null && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public static Object Instantiate(Object original)
		{
			Transform at = original is GameObject g ? g.transform : ((Component)original).transform;
			return Instantiate(original, at.position, at.rotation);
		}

		/// <summary>Copies the whole GameObject with its children and returns the copy of what was given.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The copied scripts get Awake and Start only at the next Engine.Frame, unlike Unity,
			// which calls Awake on an active copy inside Instantiate.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Copy(source, null, position - source.transform.position);
			copy.name = source.name + "(Clone)";
			copy.transform.rotation = rotation;
			return original is Component c ? copy.components[source.components.IndexOf(c)] : copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Vector3 offset)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			copy.transform.position = source.transform.position + offset;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.parent = parent;
			foreach (Component c in source.components)
			{
				Component copied = copy.AddComponent(c.GetType());
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copied, f.GetValue(c) is System.Array a ? a.Clone() : f.GetValue(c));
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform, offset);
			return copy;
		}

		/// <summary>Done at the end of the frame, taking the children with it.</summary>
		public static void Destroy(Object obj)
		{
			// Only a GameObject is accepted: a component throws InvalidCastException here, while
			// Unity destroys just that component.
			Engine.doomed.Add((GameObject)obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool active = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		internal bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public static GameObject FindWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public Rigidbody rigidbody
		{
			get { return (Rigidbody)GetComponent(typeof(Rigidbody)); }
		}

		public AudioSource audio
		{
			get { return (AudioSource)GetComponent(typeof(AudioSource)); }
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		/// <summary>Looks on this object first, then down its active children.</summary>
		public Component GetComponentInChildren(Type type)
		{
			Component found = GetComponent(type);
			foreach (Transform child in transform.children)
				if (found is null && child.gameObject.activeInHierarchy)
					found = child.GetComponentInChildren(type);
			return found;
		}

		/// <summary>Calls the method on every script of this object and its active children.</summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(gameObject, methodName, value);
			foreach (Transform child in transform.children.ToArray())
				child.BroadcastMessage(methodName, value, options);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform Find(string name)
		{
			return children.FirstOrDefault(c => c.name == name);
		}

		/// <summary>Turns about its own axes: z first, then x, then y.</summary>
		public void Rotate(Vector3 eulerAngles)
		{
			rotation = rotation * Quaternion.AngleAxis(eulerAngles.y, Vector3.up) * Quaternion.AngleAxis(eulerAngles.x, Vector3.right) * Quaternion.AngleAxis(eulerAngles.z, new Vector3(0, 0, 1));
		}
	}

	public enum SendMessageOptions
	{
		DontRequireReceiver
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}
}
