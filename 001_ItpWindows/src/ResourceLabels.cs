/// <summary>
/// Returns a caption and body text, decoded anew on each call.
/// </summary>
internal sealed class ResourceLabels
{
    public ResourceLabels()
    {
    }
    public static string GetCaption() => Strings.Decode(-1776057720);
    public static string GetBody() => Strings.Decode(-1776057658);
}
