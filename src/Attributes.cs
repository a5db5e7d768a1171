using UnityEngine;

/// <summary>
/// Use this attribute on classes that should not appear in the object factory "GetFromList".
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
public class ExcludeFromGettingAttribute : System.Attribute
{
    /// <summary>
    /// Carries no data; only its presence on a class matters.
    /// </summary>
    public ExcludeFromGettingAttribute()
    {
    }
}

/// <summary>
/// Override the menu name within Addactions.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
public class ScriptNameAttribute : System.Attribute
{
    /// <summary>
    /// Allowed on classes only, and at most once per class under the AttributeUsage defaults, so
    /// each class has one menu name.
    /// </summary>
    public string name;

    public ScriptNameAttribute(string name)
    {
        this.name = name;
    }
}

/// <summary>
/// To categorize your scripts in the AddActions dialog
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
public class ScriptCategoryAttribute : System.Attribute
{
    public string category;

    /// <summary>
    /// A class can hold only one category, because AttributeUsage forbids repeats by default.
    /// </summary>
    public ScriptCategoryAttribute(string category)
    {
        this.category = category;
    }
}

/// <summary>
/// For Inspector Tweaking
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class LayerFieldAttribute : System.Attribute
{
    public LayerFieldAttribute()
    {
    }
}

/// <summary>
/// For Inspector Tweaking
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class TagFieldAttribute : System.Attribute
{
    public TagFieldAttribute()
    {
    }
}

/// <summary>
/// For Inspector Tweaking
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class SliderFieldAttribute : System.Attribute
{
    public float left;

    public float right;

    /// <summary>
    /// The bounds are stored as given, and nothing here checks that left is below right.
    /// </summary>
    public SliderFieldAttribute(float left, float right)
    {
        this.left = left;
        this.right = right;
    }
}

/// <summary>
/// For Inspector Tweaking
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class RequiredFieldAttribute : System.Attribute
{
    public RequiredFieldAttribute()
    {
    }
}
