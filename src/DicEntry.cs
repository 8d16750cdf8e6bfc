using System.Collections.Generic;

/// <summary>
/// One node of the data tables: a dictionary, a list or a leaf. A number fills both i and f, so
/// a table may hold whole numbers where the code reads floats.
/// </summary>
public class DicEntry
{
	public enum EntryType { NONE, STRING, INT, FLOAT, BOOL, LIST, DICTIONARY }

	public EntryType type = EntryType.NONE;
	public Dictionary<string, DicEntry> d;
	public List<DicEntry> l;
	public string s;
	public int i;
	public float f;
	public bool b;

	public DicEntry() {}

	public DicEntry(int anInt)
	{
		type = EntryType.INT;
		i = anInt;
		f = anInt;
	}

	public DicEntry(string aString)
	{
		type = EntryType.STRING;
		s = aString;
	}

	/// <summary>
	/// Builds a tree from what MiniJSON gives: Dictionary, List, string, long, double or bool.
	/// </summary>
	public static DicEntry FromObject(object aValue)
	{
		DicEntry entry = new DicEntry();
		if (aValue is Dictionary<string, object>)
		{
			entry.type = EntryType.DICTIONARY;
			entry.d = new Dictionary<string, DicEntry>();
			foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)aValue)
				entry.d[pair.Key] = FromObject(pair.Value);
		}
		else if (aValue is List<object>)
		{
			entry.type = EntryType.LIST;
			entry.l = new List<DicEntry>();
			foreach (object item in (List<object>)aValue)
				entry.l.Add(FromObject(item));
		}
		else if (aValue is string)
		{
			entry.type = EntryType.STRING;
			entry.s = (string)aValue;
		}
		else if (aValue is bool)
		{
			entry.type = EntryType.BOOL;
			entry.b = (bool)aValue;
		}
		else if (aValue is long)
		{
			entry.type = EntryType.INT;
			entry.i = (int)(long)aValue;
			entry.f = (long)aValue;
		}
		else if (aValue is double)
		{
			entry.type = EntryType.FLOAT;
			entry.f = (float)(double)aValue;
			entry.i = (int)entry.f;
		}
		return entry;
	}

	/// <summary>
	/// The reverse of FromObject, for saving a tree as JSON.
	/// </summary>
	public object ToObject()
	{
		switch (type)
		{
			case EntryType.DICTIONARY:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach (KeyValuePair<string, DicEntry> pair in d) dictionary[pair.Key] = pair.Value.ToObject();
				return dictionary;
			case EntryType.LIST:
				List<object> list = new List<object>();
				foreach (DicEntry item in l) list.Add(item.ToObject());
				return list;
			case EntryType.STRING:	return s;
			case EntryType.BOOL:	return b;
			case EntryType.INT:		return i;
			case EntryType.FLOAT:	return f;
			default:				return null;
		}
	}
}
