/*
 * In Awake, reads the file named after the runtime type into SerializedObject, using null when the
 * file is absent or SerializeType is null, and then calls Init so subclasses can fill in defaults.
 * Save writes SerializedObject back with the same options. Subclasses supply SerializeType and the
 * SerializedObject accessors.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

// Keeps SerializedObject in one JSON file per object under Application.persistentDataPath.
public class InGameSerializedObject : FunBehaviour
{
	/// <summary>
	/// IncludeFields is needed because the saved types store their state in public fields, which
	/// would otherwise be written and read as empty objects.
	/// </summary>
	private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new PlainValueConverter() } };

	public virtual Type SerializeType
	{
		get { return null; }
	}

	public virtual object SerializedObject
	{
		get { return null; }
		set { }
	}

	public virtual object EmptySerializedObject
	{
		get { return null; }
	}

	private string SavePath
	{
		// For example, EquipmentInventory saves to EquipmentInventory.json.
		get { return Path.Combine(Application.persistentDataPath, GetType().Name + ".json"); }
	}

	protected override void Awake()
	{
		base.Awake();
		object loaded = null;
		if (SerializeType != null && File.Exists(SavePath))
		{
			loaded = JsonSerializer.Deserialize(File.ReadAllText(SavePath), SerializeType, options);
		}
		// Assigned even when nothing was loaded, so a missing file reaches Init as null.
		SerializedObject = loaded;
		Init();
	}

	public virtual void Init()
	{
	}

	public virtual void Save()
	{
		// Creating the folder first stops WriteAllText from failing when the folder does not exist
		// yet.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath, JsonSerializer.Serialize(SerializedObject, SerializeType, options));
	}

	// Writes a value type that converts both ways to a number or string (the obscured values) as that plain value.
	private class PlainValueConverter : JsonConverterFactory
	{
		private static MethodInfo ToPlain(Type t)
		{
			// Finds a public static implicit conversion from t to a primitive or string.
			return t.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "op_Implicit" && m.GetParameters()[0].ParameterType == t && (m.ReturnType.IsPrimitive || m.ReturnType == typeof(string)));
		}

		public override bool CanConvert(Type t)
		{
			// Primitives and strings are left to the built-in handling.
			return !t.IsPrimitive && t != typeof(string) && ToPlain(t) != null;
		}

		public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o)
		{
			return (JsonConverter)Activator.CreateInstance(typeof(Plain<>).MakeGenericType(t));
		}

		private class Plain<T> : JsonConverter<T>
		{
			private readonly MethodInfo toPlain = ToPlain(typeof(T));
			private readonly MethodInfo fromPlain;

			public Plain()
			{
				// A matching conversion back from the plain type is required; First throws if
				// there is none.
				fromPlain = typeof(T).GetMethods(BindingFlags.Public | BindingFlags.Static).First(m => m.Name == "op_Implicit" && m.ReturnType == typeof(T) && m.GetParameters()[0].ParameterType == toPlain.ReturnType);
			}

			public override T Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
			{
				// Reads the plain value, then converts it back to T.
				object plain = JsonSerializer.Deserialize(ref reader, toPlain.ReturnType, o);
				return (T)fromPlain.Invoke(null, new[] { plain });
			}

			public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o)
			{
				JsonSerializer.Serialize(writer, toPlain.Invoke(null, new object[] { value }), toPlain.ReturnType, o);
			}
		}
	}
}
