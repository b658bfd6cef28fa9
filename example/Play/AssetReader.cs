// The engine's part: the asset reader that fills an asset (the GameData dialogue table) from its JSON,
// into the serialized fields (public or [SerializeField]) of an object; enums by name or number.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class AssetReader
{
    /// <summary>
    /// The whole text is parsed before the target is touched, and the document is disposed once
    /// filling ends, so no JsonElement is used after it.
    /// </summary>
    public static void FromJsonOverwrite(string json, object target)
    {
        using (var document = JsonDocument.Parse(json)) Fill(target, document.RootElement);
    }

    static void Fill(object target, JsonElement json)
    {
        // The walk climbs from the runtime type through its base classes and stops at
        // UnityEngine.Object, so that class's fields are never set. DeclaredOnly keeps each field
        // from being visited twice.
        for (var t = target.GetType(); t != null && t != typeof(UnityEngine.Object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                JsonElement value;
                // A field is set only when it is public or marked SerializeField and the JSON has
                // a property of exactly its name. Any other field keeps its current value, which
                // is what makes the read an overwrite.
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && json.TryGetProperty(f.Name, out value))
                    f.SetValue(target, Read(f.FieldType, value));
            }
    }

    static object Read(Type type, JsonElement json)
    {
        if (type == typeof(string)) return json.GetString();
        // An enum accepts either a number, so 2 becomes the member with value 2, or a member name
        // given as a string.
        if (type.IsEnum) return json.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, json.GetInt32()) : Enum.Parse(type, json.GetString());
        if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type);
        if (type.IsArray)
        {
            // Select produces object elements, so they are copied into an array of the real
            // element type before it is returned.
            var items = json.EnumerateArray().Select(e => Read(type.GetElementType(), e)).ToArray();
            var array = Array.CreateInstance(type.GetElementType(), items.Length);
            Array.Copy(items, array, items.Length);
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(type);
            foreach (var e in json.EnumerateArray()) list.Add(Read(type.GetGenericArguments()[0], e));
            return list;
        }
        // Any other type, including one with a nonpublic constructor, is created and then filled
        // field by field through the same recursion.
        var made = Activator.CreateInstance(type, true);
        Fill(made, json);
        return made;
    }
}
