// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java VM, so a Java
// class name is mapped to a C# class (registered with RegisterClass) and calls are made by
// reflection on its same-named public members. Java objects handed back are wrapped in
// AndroidJavaObject, and wrapped ones passed in are unwrapped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();

		readonly string javaName;
		readonly Type type;
		readonly object instance;

		// Stand-in hook: the C# class that plays the Java class javaName.
		public static void RegisterClass(string javaName, Type csType) { classes[javaName] = csType; }

		internal AndroidJavaObject(string javaName, Type type, object instance)
		{
			this.javaName = javaName;
			this.type = type;
			this.instance = instance;
		}

		internal static Type Resolve(string className)
		{
			if (classes.TryGetValue(className, out Type t)) return t;
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, false, args); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, true, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, true, args)); }
		public T GetStatic<T>(string fieldName) { return Wrap<T>(Read(fieldName)); }

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Dispose releases the reference to the
		/// Java object.
		/// </summary>
		public void Dispose() { }

		object Invoke(string methodName, bool isStatic, object[] args)
		{
			args = args ?? new object[0];
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo m in type.GetMethods(flags).Where(m => m.Name == methodName))
			{
				if (TryArguments(m, args, out object[] converted)) return m.Invoke(isStatic ? null : instance, converted);
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + javaName + "." + methodName + " with " + args.Length + " arguments");
		}

		object Read(string fieldName)
		{
			FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (f != null) return f.GetValue(null);
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + javaName + "." + fieldName);
		}

		static bool TryArguments(MethodBase method, object[] args, out object[] converted)
		{
			ParameterInfo[] ps = method.GetParameters();
			converted = new object[ps.Length];
			if (ps.Length != args.Length) return false;
			for (int i = 0; i < ps.Length; i++)
			{
				if (!TryConvert(args[i], ps[i].ParameterType, out converted[i])) return false;
			}
			return true;
		}

		static bool TryConvert(object value, Type to, out object result)
		{
			result = value;
			if (value == null) return !to.IsValueType;
			if (to.IsInstanceOfType(value)) return true;
			if (value is AndroidJavaObject wrapped && wrapped.instance != null && to.IsInstanceOfType(wrapped.instance))
			{
				result = wrapped.instance;
				return true;
			}
			return false;
		}

		static T Wrap<T>(object value)
		{
			if (value == null) return default(T);
			if (value is T same) return same;
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				Type t = value.GetType();
				string name = classes.Where(c => c.Value == t).Select(c => c.Key).FirstOrDefault() ?? t.FullName;
				return (T)(object)new AndroidJavaObject(name, t, value);
			}
			return (T)Convert.ChangeType(value, typeof(T));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, Resolve(className), null) { }
	}
}
