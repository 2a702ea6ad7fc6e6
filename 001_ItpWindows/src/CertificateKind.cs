/// <summary>
/// Indexes PopupForm's certificate file names, so the order must stay as it is.
/// </summary>
internal enum CertificateKind
{
    Activation,
    Registration,
    Renewal
}
