// Stand-in for NGUI 3.x: UIButton and UIButtonMessage, acting on the "OnClick" message.
using System.Collections.Generic;
using UnityEngine;

/// <summary>On an "OnClick" message, while enabled, runs the onClick delegates.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected virtual void OnClick()
	{
		if (enabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}

/// <summary>
/// On an "OnClick" message, while enabled and when trigger is OnClick, sends functionName to
/// target (this object when unset) with this object as the argument.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	protected virtual void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	protected virtual void Send()
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject receiver = (target != null) ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
