// Stand-in for the save package's type handling: values to and from JSON by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

// Primitives, strings and enums (by name) are stored as themselves; lists and arrays as JSON
// arrays; structs by their public fields (Vector3, Quaternion, ...); other classes by their
// public fields and read/write properties. Engine objects (sprites, ...) are not saved and load
// as null.
internal static class ES2Serializer
{
    const int MaxDepth = 32;

    public static JsonNode ToNode(object value, Type declared)
    {
        return ToNode(value, declared, 0);
    }

    public static object FromNode(JsonNode node, Type type)
    {
        return FromNode(node, type, 0);
    }

    static bool IsEngineObject(Type t)
    {
        return typeof(UnityEngine.Object).IsAssignableFrom(t);
    }

    static Type ElementType(Type t)
    {
        if (t.IsArray)
            return t.GetElementType();
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            return t.GetGenericArguments()[0];
        return null;
    }

    static JsonNode ToNode(object value, Type declared, int depth)
    {
        if (depth > MaxDepth)
            throw new NotSupportedException("ES2: value nested too deeply (a cycle?).");
        if (value == null)
            return null;
        Type t = value.GetType();
        if (IsEngineObject(t))
            return null;
        if (t.IsEnum)
            return JsonValue.Create(value.ToString());
        switch (Type.GetTypeCode(t))
        {
            case TypeCode.String:
                return JsonValue.Create((string)value);
            case TypeCode.Char:
                return JsonValue.Create(value.ToString());
            case TypeCode.Boolean:
                return JsonValue.Create((bool)value);
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:
            case TypeCode.Decimal:
                return JsonValue.Create(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            case TypeCode.Single:
            {
                float f = (float)value;
                if (float.IsFinite(f))
                    return JsonValue.Create(f);
                return JsonValue.Create(f.ToString(CultureInfo.InvariantCulture));
            }
            case TypeCode.Double:
            {
                double d = (double)value;
                if (double.IsFinite(d))
                    return JsonValue.Create(d);
                return JsonValue.Create(d.ToString(CultureInfo.InvariantCulture));
            }
        }
        Type element = ElementType(t);
        if (element != null)
        {
            JsonArray array = new JsonArray();
            foreach (object item in (IList)value)
                array.Add(ToNode(item, element, depth + 1));
            return array;
        }
        if (typeof(IEnumerable).IsAssignableFrom(t))
            throw new NotSupportedException("ES2: can't save a " + t.Name + ".");
        JsonObject obj = new JsonObject();
        foreach (MemberInfo m in Members(t))
        {
            Type mt = MemberType(m);
            if (IsEngineObject(mt))
                continue;
            object v = m is FieldInfo f2 ? f2.GetValue(value) : ((PropertyInfo)m).GetValue(value);
            obj[m.Name] = ToNode(v, mt, depth + 1);
        }
        return obj;
    }

    static object FromNode(JsonNode node, Type type, int depth)
    {
        if (depth > MaxDepth)
            throw new NotSupportedException("ES2: value nested too deeply.");
        if (node == null || IsEngineObject(type))
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type == typeof(object))
            throw new NotSupportedException("ES2: can't load a value as object.");
        if (type.IsEnum)
        {
            if (node.GetValueKind() == JsonValueKind.String)
                return Enum.Parse(type, node.GetValue<string>());
            return Enum.ToObject(type, node.GetValue<long>());
        }
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.String:
                return node.GetValue<string>();
            case TypeCode.Char:
                return node.GetValue<string>()[0];
            case TypeCode.Boolean:
                return node.GetValue<bool>();
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:
            case TypeCode.Decimal:
                return Convert.ChangeType(node.GetValue<decimal>(), type, CultureInfo.InvariantCulture);
            case TypeCode.Single:
                if (node.GetValueKind() == JsonValueKind.String)
                    return float.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture);
                return node.GetValue<float>();
            case TypeCode.Double:
                if (node.GetValueKind() == JsonValueKind.String)
                    return double.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture);
                return node.GetValue<double>();
        }
        Type element = ElementType(type);
        if (element != null)
        {
            JsonArray array = node.AsArray();
            if (type.IsArray)
            {
                Array result = Array.CreateInstance(element, array.Count);
                for (int i = 0; i < array.Count; i++)
                    result.SetValue(FromNode(array[i], element, depth + 1), i);
                return result;
            }
            IList list = (IList)Activator.CreateInstance(type);
            foreach (JsonNode item in array)
                list.Add(FromNode(item, element, depth + 1));
            return list;
        }
        JsonObject obj = node.AsObject();
        object instance = Create(type);
        foreach (MemberInfo m in Members(type))
        {
            JsonNode member;
            if (!obj.TryGetPropertyValue(m.Name, out member))
                continue;
            Type mt = MemberType(m);
            if (IsEngineObject(mt))
                continue;
            object v = FromNode(member, mt, depth + 1);
            if (m is FieldInfo f)
                f.SetValue(instance, v);
            else
                ((PropertyInfo)m).SetValue(instance, v);
        }
        return instance;
    }

    // A parameterless constructor if the class has one, else an object with default fields.
    static object Create(Type type)
    {
        if (type.IsValueType)
            return Activator.CreateInstance(type);
        ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
            null, Type.EmptyTypes, null);
        if (ctor != null)
            return ctor.Invoke(null);
        return RuntimeHelpers.GetUninitializedObject(type);
    }

    // Structs: public instance fields. Classes: those plus public read/write properties.
    static IEnumerable<MemberInfo> Members(Type t)
    {
        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!f.IsInitOnly && !f.IsNotSerialized)
                yield return f;
        }
        if (t.IsValueType)
            yield break;
        foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                && p.GetGetMethod() != null && p.GetSetMethod() != null)
                yield return p;
        }
    }

    static Type MemberType(MemberInfo m)
    {
        return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
    }
}
