/*
 * Mutable holder for a name, value, content type, label, comment, external-target flag and
 * location, with plain getters and setters and no validation.
 */
using System;

internal sealed class ElementStyle
{
    private string name;

    private string value;

    private string contentType;

    private bool isTargetExternal;

    private string label;

    private string comment;

    /// <summary>
    /// The only field ToString reads; null means no location has been set.
    /// </summary>
    private Uri location;

    public ElementStyle()
    {
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string A_0)
    {
        name = A_0;
    }

    public string GetValue()
    {
        return value;
    }

    public void SetValue(string A_0)
    {
        value = A_0;
    }

    public string GetContentType()
    {
        return contentType;
    }

    public void SetContentType(string A_0)
    {
        contentType = A_0;
    }

    public bool GetIsTargetExternal()
    {
        return isTargetExternal;
    }

    public void SetIsTargetExternal(bool A_0)
    {
        isTargetExternal = A_0;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string A_0)
    {
        label = A_0;
    }

    public string GetComment()
    {
        return comment;
    }

    public void SetComment(string A_0)
    {
        comment = A_0;
    }

    public Uri GetLocation()
    {
        return location;
    }

    public void SetLocation(Uri A_0)
    {
        location = A_0;
    }

    /// <summary>
    /// Returns the location's text when one is set. With no location it returns a fixed resource
    /// string, whatever the name or value holds.
    /// </summary>
    public override string ToString()
    {
        if (GetLocation() != null)
        {
            return GetLocation().ToString();
        }
        return ResourceStrings.GetString(-1833369685);
    }
}
