// Part of the engine stand-in (Object.Instantiate): copies an object tree the way Unity's serializer
// does. Each new component is constructed, then its serialized fields are copied; references into
// the copied tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	static class Cloner {
		/// <summary>
		/// Nested serializable classes are copied at most seven levels deep here, while Unity's
		/// serialization depth limit is ten.
		/// </summary>
		const int MaxDepth = 7;

		/// <summary>Unity's Instantiate: without a parent the copy is a root at the original's (or the given) world position.</summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			Engine.Holding++;
			GameObject copy;
			try {
				copy = CopyTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Key is Component) {
						CopyFields(pair.Key, pair.Value, map, 0);
					}
				}
				copy.name = source.name + "(Clone)";
				// With a parent, any position and rotation passed in are ignored in this stub.
				// Unity's four-argument Instantiate places the copy at that world position and
				// rotation under the parent.
				if (parent != null) {
					copy.transform.Attach(parent);
				} else {
					copy.transform.position = position ?? source.transform.position;
					copy.transform.rotation = rotation ?? source.transform.rotation;
				}
			} finally {
				Engine.Holding--;
			}
			if (Engine.Holding == 0) {
				Engine.RefreshTree(copy);
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name, source.transform.GetType());
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy._activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					map[c] = copy.AddRaw(c.GetType());
				}
			}
			foreach (Transform child in source.transform._children) {
				CopyTree(child.gameObject, map).transform.Attach(copy.transform);
			}
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth) {
			for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (IsSerialized(f)) {
						f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
					}
				}
			}
		}

		static bool IsSerialized(FieldInfo f) {
			return !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
				&& IsSerializable(f.FieldType);
		}

		static bool IsSerializable(Type t) {
			if (t.IsArray) {
				return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				return IsSerializableElement(t.GetGenericArguments()[0]);
			}
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType
					&& !(t.Namespace ?? "").StartsWith("System"));
		}

		static bool IsSerializableElement(Type t) {
			return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);
		}

		/// <summary>As Unity reads them back, null strings, arrays, lists and serializable classes come out empty, not null.</summary>
		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth) {
			if (typeof(Object).IsAssignableFrom(type)) {
				Object copy;
				return value != null && map.TryGetValue((Object)value, out copy) ? copy : value;
			}
			if (type.IsPrimitive || type.IsEnum) {
				return value;
			}
			if (type == typeof(string)) {
				return value ?? "";
			}
			if (type.IsArray) {
				Type element = type.GetElementType();
				var source = (Array)value ?? Array.CreateInstance(element, 0);
				Array copy = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++) {
					copy.SetValue(CopyValue(source.GetValue(i), element, map, depth), i);
				}
				return copy;
			}
			if (!type.IsValueType && depth >= MaxDepth) {
				return null;
			}
			if (typeof(IList).IsAssignableFrom(type)) {
				Type element = type.GetGenericArguments()[0];
				var copy = (IList)Activator.CreateInstance(type);
				if (value != null) {
					foreach (object item in (IList)value) {
						copy.Add(CopyValue(item, element, map, depth));
					}
				}
				return copy;
			}
			object target = type.IsValueType ? value : New(type);
			if (value != null) {
				CopyFields(value, target, map, depth + 1);
			}
			return target;
		}

		static object New(Type type) {
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);
		}
	}
}
