// Stand-in for UnityEngine.Object: names, "a destroyed object equals null", Instantiate (a copy of a whole
// GameObject tree with its components' serialized fields), Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = string.Empty;

		/// <summary>Destroy was called: it goes at the end of the frame.</summary>
		internal bool destroying;

		/// <summary>Gone: compares equal to null.</summary>
		internal bool gone;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		#region Equality with null

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.gone;
		}

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		#endregion

		#region Destroy and find

		/// <summary>Marks the object; it (with a GameObject's children and components) goes at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroying) { return; }
			obj.destroying = true;
			Host.destroyQueue.Add(obj);
		}

		internal virtual void DestroyNow()
		{
			gone = true;
		}

		/// <summary>The object's root GameObject survives scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject o = (GameObject)target;
			while (o.transform.parent != null) { o = o.transform.parent.gameObject; }
			o.dontDestroy = true;
		}

		/// <summary>Components of that type on live objects, active ones unless includeInactive.</summary>
		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			return Host.LiveObjects.Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		#endregion

		#region Instantiate

		/// <summary>
		/// A copy of a GameObject, as Unity's: its children and every component, each component with the values of
		/// its serialized fields (public or [SerializeField]; the stand-ins' own classes: all their fields),
		/// references into the copied tree pointing into the copy. Without a parent it stands where the original
		/// stands; under a parent it keeps the original's local pose. The copy then wakes like a new object.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent = null) where T : Object
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject;
			GameObject root = CopyTree(source, map, null);
			foreach (var pair in map.ToArray())
			{
				if (pair.Key is Component && !(pair.Key is Transform)) { CopyFields(pair.Key, pair.Value, map); }
			}
			root.name = source.name + "(Clone)";
			if (parent == null)
			{
				root.transform.localPosition = source.transform.position;
			}
			else
			{
				root.transform.Attach(parent);
			}
			root.template = false;
			root.Refresh();
			return root as T;
		}

		private static GameObject CopyTree(GameObject source, Dictionary<object, object> map, Transform parent)
		{
			var copy = new GameObject(source.name) { template = parent == null, activeValue = source.activeSelf, layer = source.layer };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.CopyPose(source.transform);
			copy.transform.Attach(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform) { continue; }
				Component added = copy.AddComponent(c.GetType());
				if (c is Behaviour) { ((Behaviour)added).enabledValue = ((Behaviour)c).enabledValue; }
				map[c] = added;
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, map, copy.transform);
			}
			return copy;
		}

		private static readonly Type[] bases = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		private static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); !bases.Contains(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Copied(f)) { f.SetValue(target, Map(f.GetValue(source), map)); }
				}
			}
		}

		/// <summary>Unity's rule for the game's classes; the stand-ins' classes keep all their state.</summary>
		private static bool Copied(FieldInfo f)
		{
			if (f.DeclaringType.Assembly == typeof(Object).Assembly) { return true; }
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType);
		}

		private static bool Serializable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) { return true; }
			if (t.IsArray) { return t.GetArrayRank() == 1 && Serializable(t.GetElementType()); }
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { return Serializable(t.GetGenericArguments()[0]); }
			return PlainSerializable(t);
		}

		private static bool PlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		/// <summary>A copied value: inside-tree objects mapped, outside objects shared, lists, arrays and [Serializable] classes copied.</summary>
		private static object Map(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) { return value; }
			Type type = value.GetType();
			object mapped;
			if (map.TryGetValue(value, out mapped) || value is Object) { return mapped ?? value; }
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++) { copy.SetValue(Map(array.GetValue(i), map), i); }
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in (IList)value) { copy.Add(Map(item, map)); }
				return copy;
			}
			if (PlainSerializable(type))
			{
				object copy = Create(type);
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		/// <summary>A new instance through any parameterless constructor (field initializers run), else a blank one.</summary>
		private static object Create(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(type, true);
			}
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		#endregion
	}
}
