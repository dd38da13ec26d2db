// Stand-in for the NGUI kit's EventDelegate: a target and a method name called by reflection (with its parameter), or a plain callback.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }
	public EventDelegate(Callback call) { mCallback = call; }

	Parameter[] mParameters;

	/// <summary>One per parameter of the target's method, as NGUI makes them.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
				mParameters = new Parameter[mTarget == null ? 0 : Engine.Find(mTarget.GetType(), mMethodName, 1)?.GetParameters().Length ?? 0];
			return mParameters;
		}
	}

	/// <summary>A method's argument: the named field or property of obj, else obj itself.</summary>
	public class Parameter
	{
		public Object obj;
		public string field;

		public Parameter(Object obj, string field) { this.obj = obj; this.field = field; }

		public object value
		{
			get
			{
				if (obj != null && !string.IsNullOrEmpty(this.field))
				{
					System.Reflection.PropertyInfo p = obj.GetType().GetProperty(this.field);
					if (p != null) return p.GetValue(obj, null);
					System.Reflection.FieldInfo f = obj.GetType().GetField(this.field);
					if (f != null) return f.GetValue(obj);
				}
				return obj;
			}
		}
	}

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null) return false;
		Engine.Call(mTarget, mMethodName, mParameters != null && mParameters.Length > 0 ? mParameters[0].value : null);
		return true;
	}

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) if (del != null) del.Execute();
	}
}
