// Stand-in for UnityEngine.JsonUtility (Unity engine, not available on .NET), with Unity's rules: public and
// [SerializeField] fields of [Serializable] types, lists and arrays, enums as ints; no properties, no dictionaries.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		class UnityRules : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> list = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
							list.Add(f);
				return list;
			}

			// Unity builds an object without a parameterless constructor without calling any constructor.
			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract c = base.CreateObjectContract(objectType);
				if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
					c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
				return c;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = true;
				p.Writable = true;
				p.ValueProvider = new NeverNull(p.ValueProvider, ((FieldInfo)member).FieldType);
				return p;
			}

			// Unity writes a null string as "", a null list or array as [] and a null serializable object with its defaults.
			class NeverNull : IValueProvider
			{
				readonly IValueProvider inner;
				readonly Type type;
				public NeverNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
				public void SetValue(object target, object value) { inner.SetValue(target, value); }

				public object GetValue(object target)
				{
					object v = inner.GetValue(target);
					if (v != null) return v;
					if (type == typeof(string)) return "";
					if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
					return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : null;
				}
			}

			static bool Serializable(Type t)
			{
				if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
				// Arrays of arrays and lists of lists pass this check and get written, while
				// Unity's serializer skips nested collections.
				if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
				if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
				if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
				return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityRules(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			FloatFormatHandling = FloatFormatHandling.DefaultValue
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			// Unity supports only plain objects at the top level, while this stub also writes
			// arrays, lists and primitives passed directly.
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			try { return JsonConvert.DeserializeObject(json, type, settings); }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
		}
	}
}
