/// <summary>
/// Holds the default major and minor version numbers, both 1, as mutable static fields.
/// </summary>
internal sealed class VersionDefaults
{
    public static int DefaultMajorVersion = 1;

    public static int DefaultMinorVersion = 1;

    public VersionDefaults()
    {
    }
}
