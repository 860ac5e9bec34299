using System.Collections.Generic;

/// <summary>
/// Base of enum-like classes whose values are looked up by name: each name gives one value,
/// made on first use and the same on every later lookup.
/// </summary>
public class PartialEnum<T> where T : PartialEnum<T>, new()
{
    static readonly Dictionary<string, T> values = new Dictionary<string, T>();

    protected static T GetValue(string name)
    {
        T value;
        if (!values.TryGetValue(name, out value))
        {
            value = new T();
            values.Add(name, value);
        }
        return value;
    }
}
