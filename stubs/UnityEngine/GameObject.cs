// Stand-in for UnityEngine.GameObject: components, activation (OnEnable / OnDisable through the hierarchy),
// the component searches, GameObject.Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	public sealed class GameObject : Object
	{
		/// <summary>The components, the transform first.</summary>
		internal readonly List<Component> components = new List<Component>();
		internal bool activeValue = true;
		internal bool template;
		internal bool dontDestroy;

		/// <summary>Every transform is a RectTransform here, so (RectTransform)transform always works.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public int layer { get; set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		#region Activation

		public bool activeSelf
		{
			get { return activeValue; }
		}

		public bool activeInHierarchy
		{
			get { return activeValue && !gone && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>In play: not destroyed and not (inside) a prefab template.</summary>
		internal bool Live
		{
			get { return !gone && !InTemplate; }
		}

		private bool InTemplate
		{
			get { return template || (transform.parent != null && transform.parent.gameObject.InTemplate); }
		}

		public void SetActive(bool value)
		{
			if (activeValue == value) { return; }
			activeValue = value;
			Refresh();
		}

		/// <summary>Brings every behaviour below in line with its state (Awake, OnEnable, OnDisable).</summary>
		internal void Refresh()
		{
			foreach (Component c in components.ToArray())
			{
				(c as Behaviour)?.Refresh();
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Refresh();
			}
		}

		#endregion

		#region Components

		/// <summary>Adds a component (private constructors too); it wakes now if the object is live and active.</summary>
		public Component AddComponent(Type componentType)
		{
			var component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObject = this;
			components.Add(component);
			(component as Behaviour)?.Refresh();
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>Depth first, this object first; inactive objects only with includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Tree(includeInactive).SelectMany(o => o.components).OfType<T>().ToArray();
		}

		private IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) { yield break; }
			yield return this;
			foreach (Transform child in transform.children.ToArray())
			{
				foreach (GameObject o in child.gameObject.Tree(includeInactive)) { yield return o; }
			}
		}

		#endregion

		#region Find and messages

		/// <summary>The first active live object of that name.</summary>
		public static GameObject Find(string name)
		{
			return Host.objects.FirstOrDefault(o => o.Live && o.activeInHierarchy && o.name == name);
		}

		/// <summary>
		/// Calls the method of that name (any access level, with the value or without a parameter) on every
		/// MonoBehaviour of this object, enabled or not; nothing is sent to an inactive object.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) { return; }
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.gone) { continue; }
				Type type = c.GetType();
				MethodInfo method = (value != null ? Host.FindMethod(type, methodName, 1) : null)
					?? Host.FindMethod(type, methodName, 0) ?? Host.FindMethod(type, methodName, 1);
				if (method == null) { continue; }
				received = true;
				Host.Call(c, method, method.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		#endregion

		#region Destruction

		internal override void DestroyNow()
		{
			if (gone) { return; }
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.DestroyNow();
			}
			foreach (Component c in components.Skip(1).ToArray())
			{
				c.DestroyNow();
			}
			transform.Attach(null);
			Host.objects.Remove(this);
			transform.gone = gone = true;
		}

		/// <summary>Gone at once, no messages (Host.Reset).</summary>
		internal void Forget()
		{
			foreach (Component c in components)
			{
				c.gone = true;
			}
			gone = true;
		}

		#endregion
	}
}
