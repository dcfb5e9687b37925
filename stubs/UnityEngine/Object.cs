// Stand-in for the Unity engine's Object base class (naming, Instantiate, Destroy, null comparison of destroyed objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal string objectName = "";

		public Object() { }

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : clone is Component ? ((Component)clone).transform : null;
			// Only the position is applied and the rotation argument is ignored, unlike Unity,
			// which also gives the clone that rotation.
			if (t != null) t.position = position;
			return clone;
		}

		// Deep copy of the object tree; references that point inside the tree are remapped to the copies; the copy is awakened.
		public static Object Instantiate(Object original)
		{
			GameObject source = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.destroyed = false;
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone;
			Engine.deferDepth++;
			try
			{
				clone = CloneTree(source, map);
				clone.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally { Engine.EndDefer(); }
			return original is Component ? map[original] : clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name);
			clone.activeSelfField = source.activeSelfField;
			clone.tag = source.tag;
			map[source] = clone;
			foreach (Component c in source.components.ToArray())
			{
				if (c is Transform)
				{
					Transform t = (Transform)c;
					// Only local position and scale are copied here; Unity's clone also keeps the
					// source's rotation.
					clone.transform.localPosition = t.localPosition;
					clone.transform.localScale = t.localScale;
					map[c] = clone.transform;
				}
				else map[c] = Engine.CreateComponent(c.GetType(), clone);
			}
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.gameObject, map).transform.Attach(clone.transform);
			return clone;
		}

		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			if (source is Behaviour) ((Behaviour)target).enabledField = ((Behaviour)source).enabledField;
			for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				// Types from this assembly or the Plugins assembly get every instance field
				// copied, private and unserializable ones included, whereas Unity copies only the
				// fields it serializes.
				bool standIn = type.Assembly == typeof(Object).Assembly || type.Assembly.GetName().Name == "Plugins";
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!standIn && ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || !Serializable(field.FieldType))) continue;
					field.SetValue(target, Remap(field.GetValue(source), map, 0));
				}
			}
		}

		static bool Serializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
			if (type.IsArray) return Serializable(type.GetElementType());
			if (type.IsGenericType) return type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0]);
			if (type.Assembly == typeof(Object).Assembly) return type.IsValueType;
			return type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
		}

		static object Remap(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			if (value is Array)
			{
				var array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map, depth), i);
				return array;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map, depth));
				return list;
			}
			if (type.IsValueType || depth >= 7 || type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
						field.SetValue(copy, Remap(field.GetValue(copy), map, depth + 1));
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		// At the end of the frame (at once when called outside the frame loop); after t seconds of game time if t > 0.
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0) Engine.delayedDestroys.Add(new KeyValuePair<Object, double>(obj, Engine.time + t));
			else if (Engine.inStep) Engine.destroyQueue.Add(obj);
			else Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			// Only components are searched, so asking for GameObject gives null here, unlike
			// Unity, which finds GameObjects too.
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public class HideInInspector : Attribute { }

	public class SerializeField : Attribute { }

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}
}
