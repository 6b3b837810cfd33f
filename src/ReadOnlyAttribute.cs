using UnityEngine;

/// <summary>
/// Inspector hint: the field is shown but not edited there.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
