/// <summary>
/// Reads the process command line once, at construction, and compares its second element with
/// switch names built from the CommandSwitch enum names through one decoded format pattern,
/// ignoring case under the invariant culture. HasKnownSwitch tries every switch; each other public
/// check tests one switch, and the register and renew checks also return the one or two arguments
/// that follow it. The single-switch checks read args[1] directly, so they need at least two
/// elements.
/// </summary>
internal sealed class CommandLineArgs
{
    /// <summary>
    /// Element 0 is the program path returned by GetCommandLineArgs, so switches start at index 1.
    /// </summary>
    private readonly string[] args;
    public CommandLineArgs()
    {
        args = System.Environment.GetCommandLineArgs();
    }
    public bool HasKnownSwitch()
    {
        // With only the program path present, there is no switch to match.
        if (args.Length < 2)
        {
            return false;
        }
        var argument = args[1];
        // Walks enum values 0 to 3; All serves as the count and is never matched itself.
        for (var index = 0; index < (int) CommandSwitch.All; index++)
        {
            var expected = string.Format(Strings.Decode(-1776055805), ((CommandSwitch) index).ToString());
            if (string.Compare(argument, expected, System.StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return true;
            }
        }
        return false;
    }
    public bool IsActivateSwitch()
    {
        return IsSwitch(CommandSwitch.ITPSilentActivate);
    }
    public bool TryGetRegister(out string value)
    {
        return IsSwitch(CommandSwitch.ITPSilentRegister, out value);
    }
    public bool TryGetRenew(out string first, out string second)
    {
        return IsSwitch(CommandSwitch.ITPSilentRenew, out first, out second);
    }
    public bool IsVersionSwitch()
    {
        return IsSwitch(CommandSwitch.ITPVersion);
    }
    private bool IsSwitch(CommandSwitch commandSwitch)
    {
        var argument = args[1];
        var expected = string.Format(Strings.Decode(-1776055805), commandSwitch.ToString());
        if (string.Compare(argument, expected, System.StringComparison.InvariantCultureIgnoreCase) == 0)
        {
            return true;
        }
        return false;
    }
    private bool IsSwitch(CommandSwitch commandSwitch, out string value)
    {
        value = string.Empty;
        var argument = args[1];
        var expected = string.Format(Strings.Decode(-1776055805), commandSwitch.ToString());
        if (string.Compare(argument, expected, System.StringComparison.InvariantCultureIgnoreCase) == 0)
        {
            // The value is the argument right after the switch, so a match needs at least three
            // elements.
            value = args[2];
            return true;
        }
        return false;
    }
    private bool IsSwitch(CommandSwitch commandSwitch, out string first, out string second)
    {
        first = string.Empty;
        second = string.Empty;
        var argument = args[1];
        var expected = string.Format(Strings.Decode(-1776055805), commandSwitch.ToString());
        if (string.Compare(argument, expected, System.StringComparison.InvariantCultureIgnoreCase) == 0)
        {
            // The renew switch carries two values, taken from the next two arguments, so a match
            // needs four elements.
            first = args[2];
            second = args[3];
            return true;
        }
        return false;
    }
    private enum CommandSwitch
    {
        ITPSilentActivate,
        ITPSilentRegister,
        ITPSilentRenew,
        ITPVersion,
        All
    }
}
