// Stand-in for UnityEngine.Events (engine UI events): UnityEvent, UnityAction and inspector-bound calls, plain, for running the scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		// A call bound as the inspector would: a method by name on a target, with a fixed argument or none.
		class PersistentCall
		{
			public Object target;
			public string methodName;
			public object argument;
		}

		List<PersistentCall> persistentCalls = new List<PersistentCall>();
		protected List<Delegate> listeners = new List<Delegate>();

		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		// A new event of the same type with the persistent calls' targets mapped; runtime listeners are dropped.
		public UnityEventBase CloneMapped(Func<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var c in persistentCalls) {
				var arg = c.argument is Object o && o != null ? map(o) : c.argument;
				copy.persistentCalls.Add(new PersistentCall { target = c.target == null ? c.target : map(c.target), methodName = c.methodName, argument = arg });
			}
			return copy;
		}

		protected void InvokePersistent(object[] eventArgs)
		{
			foreach (var call in persistentCalls.ToArray()) {
				if (call.target == null)
					continue;
				var go = call.target as GameObject;
				bool called = false;
				if (go == null)
					called = Call(call.target, call, eventArgs);
				else if (!(called = Call(go, call, eventArgs)))
					foreach (var c in go.GetComponents<MonoBehaviour>())
						called |= Call(c, call, eventArgs);
				if (!called)
					throw new MissingMethodException(call.target.GetType().Name + " on " + call.target.name, call.methodName);
			}
		}

		// Calls the named method on the target (its class or a base, any visibility): with the fixed argument if
		// there is one, else with the event's own argument if the method takes one, else with none.
		static bool Call(object target, PersistentCall call, object[] eventArgs)
		{
			var methods = new List<MethodInfo>();
			for (var t = target.GetType(); t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == call.methodName)
						methods.Add(m);
			object given = call.argument != null ? call.argument : eventArgs.Length == 1 ? eventArgs[0] : null;
			bool hasArg = call.argument != null || eventArgs.Length == 1;
			MethodInfo found = null;
			object[] args = null;
			foreach (var m in methods) {
				var ps = m.GetParameters();
				if (hasArg && ps.Length == 1 && Accepts(ps[0].ParameterType, given, out var a)) {
					found = m;
					args = new object[] { a };
					break;
				}
			}
			if (found == null && call.argument == null)
				foreach (var m in methods)
					if (m.GetParameters().Length == 0) {
						found = m;
						args = new object[0];
						break;
					}
			if (found == null)
				return false;
			var result = found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			if (result is IEnumerator routine && target is MonoBehaviour mb)
				mb.StartCoroutine(routine);
			return true;
		}

		static bool Accepts(Type type, object value, out object converted)
		{
			converted = value;
			if (value == null)
				return !type.IsValueType;
			if (type.IsInstanceOfType(value))
				return true;
			if (value is IConvertible && (type.IsPrimitive || type == typeof(string))) {
				converted = Convert.ChangeType(value, type);
				return true;
			}
			if (type.IsEnum && value is IConvertible) {
				converted = Enum.ToObject(type, value);
				return true;
			}
			return false;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			listeners.Remove(call);
		}

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (UnityAction a in listeners.ToArray())
				a();
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			listeners.Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> a in listeners.ToArray())
				a(arg0);
		}
	}
}
