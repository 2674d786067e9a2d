using UnityEngine;

/// <summary>
/// Inspector attributes on fields; their drawers belong to Unity's editor.
/// </summary>
public class SeparatorAttribute : PropertyAttribute
{
    public readonly string Title;

    public SeparatorAttribute(string title)
    {
        Title = title;
    }
}

public class CustomToggleAttribute : PropertyAttribute
{
}

public class InspectorButtonAttribute : PropertyAttribute
{
    public readonly string MethodName;

    public InspectorButtonAttribute(string methodName)
    {
        MethodName = methodName;
    }
}
