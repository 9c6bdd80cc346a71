// Stand-in for NGUI 3.x: EventDelegate, a target component and a method name called by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Calls a parameterless method of the target by name. The method may be at any access level and
/// declared in any base class of the target, private ones included.
/// </summary>
public class EventDelegate
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls the method; a destroyed or missing target does nothing.</summary>
	public void Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName))
		{
			return;
		}
		MethodInfo method = null;
		for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
		{
			method = t.GetMethod(methodName, All, null, Type.EmptyTypes, null);
		}
		if (method == null)
		{
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
			return;
		}
		try
		{
			method.Invoke(target, null);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
	}

	/// <summary>Calls every delegate of the list in order (a copy, so a callee may change the list).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null)
			{
				del.Execute();
			}
		}
	}
}
