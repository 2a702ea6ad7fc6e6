/// <summary>
/// Indexes PopupForm's placeholder tokens: project name first, then product name.
/// </summary>
internal enum PlaceholderKind
{
    ProjectName,
    ProductName
}
