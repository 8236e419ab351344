// Stand-in for the Boo runtime helpers (Boo.Lang.Runtime.RuntimeServices) that code converted from
// UnityScript calls for its late-bound member access, operators and conversions. Plain own code.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		static MemberInfo Member(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				var p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (p != null && p.GetIndexParameters().Length == 0) return p;
				var f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			throw new MissingMemberException(type.Name, name);
		}

		public static object GetProperty(object target, string name)
		{
			if (target == null) throw new NullReferenceException("Object reference not set to an instance of an object (reading " + name + ")");
			var m = Member(target.GetType(), name);
			return m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);
		}

		// On a boxed struct the box itself is changed, so the caller's later reads see the new value.
		public static object SetProperty(object target, string name, object value)
		{
			if (target == null) throw new NullReferenceException("Object reference not set to an instance of an object (writing " + name + ")");
			var m = Member(target.GetType(), name);
			if (m is PropertyInfo p) p.SetValue(target, Coerce(value, p.PropertyType));
			else ((FieldInfo)m).SetValue(target, Coerce(value, ((FieldInfo)m).FieldType));
			return value;
		}

		public static object Invoke(object target, string name, object[] args)
		{
			if (target == null) throw new NullReferenceException("Object reference not set to an instance of an object (calling " + name + ")");
			var candidates = target.GetType().GetMethods(Members | BindingFlags.FlattenHierarchy)
				.Concat(BaseMethods(target.GetType()))
				.Where(m => m.Name == name && m.GetParameters().Length == args.Length && !m.IsGenericMethodDefinition).ToList();
			var method = candidates.FirstOrDefault(m => m.GetParameters().Select((p, i) => Fits(args[i], p.ParameterType, false)).All(x => x))
				?? candidates.FirstOrDefault(m => m.GetParameters().Select((p, i) => Fits(args[i], p.ParameterType, true)).All(x => x));
			if (method == null) throw new MissingMethodException(target.GetType().Name, name);
			var ps = method.GetParameters();
			try { return method.Invoke(target, args.Select((a, i) => Coerce(a, ps[i].ParameterType)).ToArray()); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		static System.Collections.Generic.IEnumerable<MethodInfo> BaseMethods(Type type)
		{
			for (Type t = type.BaseType; t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) yield return m;
		}

		static bool Fits(object arg, Type type, bool converting) =>
			arg == null ? !type.IsValueType : type.IsInstanceOfType(arg) || (converting && IsNumber(arg) && IsNumberType(type));

		static bool IsNumber(object o) => o != null && IsNumberType(o.GetType());
		static bool IsNumberType(Type t) => t.IsPrimitive && t != typeof(bool) && t != typeof(char);

		public static object Coerce(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (IsNumber(value) && IsNumberType(type)) return Convert.ChangeType(value, type);
			return value;
		}

		public static float UnboxSingle(object value) => Convert.ToSingle(value);

		public static bool ToBool(object value)
		{
			switch (value)
			{
				case null: return false;
				case bool b: return b;
				case UnityEngine.Object o: return o;
				case string s: return s.Length > 0;
			}
			return IsNumber(value) ? Convert.ToDouble(value) != 0 : true;
		}

		public static bool EqualityOperator(object a, object b)
		{
			if (a is UnityEngine.Object || b is UnityEngine.Object || a == null || b == null)
			{
				bool aNull = a == null || (a is UnityEngine.Object ua && !ua), bNull = b == null || (b is UnityEngine.Object ub && !ub);
				if (aNull || bNull) return aNull && bNull;
			}
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a) == Convert.ToDouble(b);
			return a.Equals(b);
		}

		// Numbers are promoted as C# does (int with int stays int); anything else uses its own operator.
		public static object InvokeBinaryOperator(string op, object a, object b)
		{
			if (IsNumber(a) && IsNumber(b))
			{
				Type t = Wider(a.GetType(), b.GetType());
				dynamic x = Convert.ChangeType(a, t), y = Convert.ChangeType(b, t);
				switch (op)
				{
					case "op_Addition": return x + y;
					case "op_Subtraction": return x - y;
					case "op_Multiply": return x * y;
					case "op_Division": return x / y;
					case "op_Modulus": return x % y;
					case "op_LessThan": return x < y;
					case "op_LessThanOrEqual": return x <= y;
					case "op_GreaterThan": return x > y;
					case "op_GreaterThanOrEqual": return x >= y;
				}
			}
			if (op == "op_Addition" && (a is string || b is string)) return op_Addition(a?.ToString(), b);
			foreach (Type t in new[] { a?.GetType(), b?.GetType() })
			{
				var m = t?.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == op && x.GetParameters().Length == 2
					&& Fits(a, x.GetParameters()[0].ParameterType, true) && Fits(b, x.GetParameters()[1].ParameterType, true));
				if (m != null) return m.Invoke(null, new[] { Coerce(a, m.GetParameters()[0].ParameterType), Coerce(b, m.GetParameters()[1].ParameterType) });
			}
			throw new InvalidOperationException(op + " is not defined for " + a?.GetType().Name + " and " + b?.GetType().Name);
		}

		static Type Wider(Type a, Type b)
		{
			Type[] order = { typeof(double), typeof(float), typeof(long), typeof(int) };
			foreach (var t in order) if (a == t || b == t) return t;
			return typeof(int);
		}

		public static string op_Addition(string a, object b) => a + b;

		// A negative index counts from the end.
		public static int NormalizeArrayIndex(Array array, int index) => index < 0 ? index + array.Length : index;

		// The element at the given index of a member that holds a list or array.
		public static object GetSlice(object target, string name, object[] indices)
		{
			object list = GetProperty(target, name);
			int i = Convert.ToInt32(indices[0]);
			if (list is Array a) return a.GetValue(NormalizeArrayIndex(a, i));
			if (list is UnityScript.Lang.Array u) return u[i < 0 ? i + u.length : i];
			return ((IList)list)[i < 0 ? i + ((IList)list).Count : i];
		}
	}
}
