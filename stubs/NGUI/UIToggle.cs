// Stand-in for NGUI 3.x: UIToggle, a checkbox flipped by the "OnClick" message.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An "OnClick" message flips value while enabled. A change of value runs the onChange delegates.
/// </summary>
public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive != value)
			{
				mIsActive = value;
				EventDelegate.Execute(onChange);
			}
		}
	}

	protected virtual void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}
}
