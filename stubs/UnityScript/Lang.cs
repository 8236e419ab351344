// Stand-in for the UnityScript runtime (UnityScript.Lang): its growable Array, the late-bound calls
// of UnityRuntimeServices and the length extension. Plain own code.
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public Array() { }
		public Array(params object[] values) { items.AddRange(values); }
		public Array(IEnumerable values) { foreach (var v in values) items.Add(v); }

		public int length => items.Count;

		// A write past the end grows the array.
		public object this[int index]
		{
			get => items[index];
			set
			{
				while (items.Count <= index) items.Add(null);
				items[index] = value;
			}
		}

		public void Push(object value) => items.Add(value);
		public void Add(object value) => items.Add(value);
		public void add(object value) => items.Add(value);
		public void RemoveAt(int index) => items.RemoveAt(index);
		public Array Concat(IEnumerable more)
		{
			var result = new Array(items);
			foreach (var v in more) result.items.Add(v);
			return result;
		}
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, System.Type scriptBase) => RuntimeServices.Invoke(target, name, args);

		public static IEnumerator GetEnumerator(object collection) =>
			collection is IEnumerable e ? e.GetEnumerator() : new[] { collection }.GetEnumerator();

		// Writes back an element changed during enumeration; the elements here are references, so there is nothing to do.
		public static void Update(IEnumerator enumerator, object newValue) { }

		public abstract class ValueTypeChange
		{
			public abstract void Propagate();
		}

		// A value-type member read through late binding and then changed: written back to its owner.
		public class MemberValueTypeChange : ValueTypeChange
		{
			readonly object target, value;
			readonly string member;
			public MemberValueTypeChange(object target, string member, object value) { this.target = target; this.member = member; this.value = value; }
			// Only a value type needs writing back; a reference (Spawn's Camera) was changed in place.
			public override void Propagate() { if (value is System.ValueType) RuntimeServices.SetProperty(target, member, value); }
		}

		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (var c in changes) c.Propagate();
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array array) => array.Length;
	}
}
