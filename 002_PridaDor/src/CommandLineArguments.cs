/*
 * Reads the process arguments once, at construction, and answers whether the first user argument
 * names one of the silent commands or the version request. Each check compares that argument,
 * ignoring case, with a slash followed by the enum member's name. The register and renew checks
 * also take the one or two values that follow it. Arguments beyond those are ignored.
 */
using System;

internal sealed class CommandLineArguments
{
    private readonly string[] arguments;

    public CommandLineArguments()
    {
        // Environment.GetCommandLineArgs puts the program name at index 0, so the first user
        // argument is at index 1 and every check starts there.
        arguments = Environment.GetCommandLineArgs();
    }

    /// <summary>
    /// Returns whether the user has passed a special command to the application or not.
    /// </summary>
    /// <returns>Whether the user has passed a special command to the application or not</returns>
    public bool IsSilentCommand()
    {
        // Only the program name is present, so no command was given.
        if (arguments.Length < 2)
        {
            return false;
        }

        string firstArgument = arguments[1];
        // Checks the four real options; All is a count, not a command.
        for (int option = 0; option < (int) CommandLineOption.All; option++)
        {
            // The enum name becomes the command text, e.g. option 2 gives "/ITPSilentRenew".
            string command = string.Format("/{0}", (CommandLineOption) option);
            if (string.Compare(firstArgument, command, StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsSilentActivate()
    {
        return Parse(CommandLineOption.ITPSilentActivate);
    }

    public bool TryGetSilentRegister(out string value)
    {
        return RegisterParse(CommandLineOption.ITPSilentRegister, out value);
    }

    public bool TryGetSilentRenew(out string firstValue, out string secondValue)
    {
        return RenewParse(CommandLineOption.ITPSilentRenew, out firstValue, out secondValue);
    }

    public bool IsVersionRequest()
    {
        return Parse(CommandLineOption.ITPVersion);
    }

    private bool Parse(CommandLineOption option)
    {
        if (arguments.Length < 2)
        {
            return false;
        }

        if (string.Compare(arguments[1],
                string.Format("/{0}", option.ToString()), StringComparison.InvariantCultureIgnoreCase) == 0)
        {
            return true;
        }

        return false;
    }

    private bool RegisterParse(CommandLineOption option, out string value)
    {
        value = string.Empty;
        // Needs the command plus one value; "/ITPSilentRegister" on its own returns false and
        // leaves value empty.
        if (arguments.Length < 3)
        {
            return false;
        }

        if (string.Compare(arguments[1],
            string.Format("/{0}", option.ToString()), StringComparison.InvariantCultureIgnoreCase) == 0)
        {
            value = arguments[2];
            return true;
        }

        return false;
    }

    private bool RenewParse(CommandLineOption option, out string firstValue, out string secondValue)
    {
        firstValue = string.Empty;
        secondValue = string.Empty;
        // Needs the command plus two values; a matching command with only one value still returns
        // false, and both outputs stay empty.
        if (arguments.Length < 4)
        {
            return false;
        }

        if (string.Compare(arguments[1], string.Format("/{0}", option.ToString()),
            StringComparison.InvariantCultureIgnoreCase) == 0)
        {
            firstValue = arguments[2];
            secondValue = arguments[3];
            return true;
        }

        return false;
    }

    /// <summary>
    /// IsSilentCommand loops from 0 up to All cast to int, so the real options must keep contiguous
    /// values from 0 and All must stay last.
    /// </summary>
    private enum CommandLineOption
    {
        ITPSilentActivate = 0,
        ITPSilentRegister = 1,
        ITPSilentRenew = 2,
        ITPVersion = 3,
        All = 4
    }
}
