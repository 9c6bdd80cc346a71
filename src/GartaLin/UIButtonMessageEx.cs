using UnityEngine;

/// <summary>
/// NGUI button message that also carries an int Identifier, so one receiver can tell its buttons
/// apart: a click sends functionName to target with this button's GameObject, whose Identifier
/// the receiver reads (e.g. ItemGenerator.ItemSelected).
/// </summary>
public class UIButtonMessageEx : UIButtonMessage
{
	#region Variables
	[HideInInspector]
	public int Identifier = -1;
	#endregion
}
