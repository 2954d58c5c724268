using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads and writes public instance fields or properties by name.
/// </summary>
public static class ReflectionUtil
{
	private const BindingFlags FLAGS = BindingFlags.Public | BindingFlags.Instance;

	/// <summary>The field's or property's type, or null (logged unless silent) when there is none.</summary>
	public static Type GetFieldOrPropertyType(object target, string name, bool silent)
	{
		FieldInfo field = target.GetType().GetField(name, FLAGS);
		PropertyInfo property = target.GetType().GetProperty(name, FLAGS);
		Type type = field != null ? field.FieldType : property != null ? property.PropertyType : null;
		if (type == null && !silent)
		{
			Debug.LogError(target.GetType().Name + " has no field or property " + name);
		}
		return type;
	}

	public static void SetFieldOrPropertyValue(object target, string name, object value, bool silent)
	{
		FieldInfo field = target.GetType().GetField(name, FLAGS);
		PropertyInfo property = target.GetType().GetProperty(name, FLAGS);
		if (field != null)
		{
			field.SetValue(target, value);
		}
		else if (property != null)
		{
			property.SetValue(target, value);
		}
		else if (!silent)
		{
			Debug.LogError(target.GetType().Name + " has no field or property " + name);
		}
	}
}
