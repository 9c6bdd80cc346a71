using UnityEngine;

/// <summary>
/// NGUI toggle used by the tool box ("Grid/ViewModeToggle", "Grid/JigsawModeToggle"): a click flips
/// value and runs onChange, which ToolBoxHandler listens to.
/// </summary>
public class UIToggleEx : UIToggle
{
}
