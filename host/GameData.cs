using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// Applies GameData.txt (next to the executable) to a component's fields, as the engine applies
// the fields saved in a scene. A line "Type.path = value" sets the field at path of a component
// of that class. Path steps are fields, "field[i]" is element i of a list (added if missing).
// Values: numbers, true/false, text without spaces, "x y" or "x y z" for vectors, "a=1 b.c=2"
// for an object (a new one with those fields), "elem; elem; ..." for a whole list.
public static class GameData
{
	private static string[] lines;

	public static void Apply(Component c)
	{
		if (lines == null)
			lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "GameData.txt"));
		string prefix = c.GetType().Name + ".";
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].Trim();
			int eq = line.IndexOf('=');
			if (!line.StartsWith(prefix) || eq < 0)
				continue;
			try
			{
				Set(c, line.Substring(prefix.Length, eq - prefix.Length).Trim(), line.Substring(eq + 1).Trim());
			}
			catch (Exception e)
			{
				throw new FormatException("GameData.txt line " + (i + 1) + ": " + e.Message, e);
			}
		}
	}

	private static void Set(object obj, string path, string value)
	{
		string[] steps = path.Split('.');
		for (int s = 0; s < steps.Length; s++)
		{
			string name = steps[s];
			int index = -1;
			int b = name.IndexOf('[');
			if (b >= 0)
			{
				index = int.Parse(name.Substring(b + 1, name.Length - b - 2));
				name = name.Substring(0, b);
			}
			FieldInfo f = obj.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (f == null)
				throw new MissingFieldException(obj.GetType().Name, name);
			bool last = s == steps.Length - 1;
			if (index < 0 && last)
			{
				f.SetValue(obj, Parse(f.FieldType, value));
				return;
			}
			object next = f.GetValue(obj);
			if (next == null)
			{
				next = New(f.FieldType);
				f.SetValue(obj, next);
			}
			if (index >= 0)
			{
				IList list = (IList)next;
				Type t = f.FieldType.GetGenericArguments()[0];
				while (list.Count <= index)
					list.Add(New(t));
				if (last)
				{
					list[index] = Parse(t, value);
					return;
				}
				next = list[index];
			}
			obj = next;
		}
	}

	private static object New(Type t)
	{
		return t == typeof(string) ? "" : Activator.CreateInstance(t);
	}

	private static object Parse(Type t, string v)
	{
		CultureInfo inv = CultureInfo.InvariantCulture;
		if (t == typeof(string))
			return v;
		if (t.IsEnum)
			return Enum.Parse(t, v);
		if (t.IsPrimitive)
			return Convert.ChangeType(v, t, inv);
		string[] parts = v.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (t == typeof(Vector2))
			return new Vector2(float.Parse(parts[0], inv), float.Parse(parts[1], inv));
		if (t == typeof(Vector3))
			return new Vector3(float.Parse(parts[0], inv), float.Parse(parts[1], inv), float.Parse(parts[2], inv));
		object o = New(t);
		if (o is IList)
		{
			Type e = t.GetGenericArguments()[0];
			foreach (string item in v.Split(';'))
				if (item.Trim().Length > 0)
					((IList)o).Add(Parse(e, item.Trim()));
			return o;
		}
		foreach (string pair in parts)
		{
			int eq = pair.IndexOf('=');
			Set(o, pair.Substring(0, eq), pair.Substring(eq + 1));
		}
		return o;
	}
}
