using UnityEngine;

/// <summary>
/// NGUI typewriter effect as the project adds it: put on a label whose text is already set, with
/// charsPerSecond, it types that text out again from the start.
/// </summary>
public class TypewriterEffectEx : TypewriterEffect
{
}
