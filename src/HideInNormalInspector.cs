using System;

// Marks a public field the inspector should not show outside debug mode.
[AttributeUsage(AttributeTargets.Field)]
public class HideInNormalInspector : Attribute
{
}
