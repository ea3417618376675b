// Stand-in for the script runtime's pieces that the game calls (UnityScript.Lang and Boo.Lang):
// a small working replacement written from those calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>The script language's growable array of objects.</summary>
	public class Array : ArrayList
	{
		public Array() {}
		public Array(params object[] items) : base(items) {}
		public static implicit operator Array(System.Array items) { var a = new Array(); foreach (var i in items) a.Add(i); return a; }
		public int length { get { return Count; } }
		public int push(object item) { return Add(item) + 1; }
		public int Push(object item) { return push(item); }
		public object Shift() { var first = this[0]; RemoveAt(0); return first; }
		public void Sort(Comparison<object> comparison) { base.Sort(Comparer<object>.Create(comparison)); }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string s) { return int.Parse(s.Trim()); }
	}
}

namespace Boo.Lang
{
	public interface ICallable { object Call(object[] args); }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Equality as the script language has it: two numbers (integer, floating point or
		/// decimal) by value, anything else, a boolean too, by Equals.</summary>
		public static bool EqualityOperator(object a, object b)
		{
			if (a == null || b == null) return a == null && b == null;
			if (IsNumber(a) && IsNumber(b))
				return Convert.ToDouble(a) == Convert.ToDouble(b);
			return a.Equals(b);
		}

		static bool IsNumber(object o)
		{
			TypeCode code = Convert.GetTypeCode(o);
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
	}
}
