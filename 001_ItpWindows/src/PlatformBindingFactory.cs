using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Constants;
using PridaDor.Services.Local;

/// <summary>
/// This machine's binding values, read from managed APIs so that they answer the same on every
/// run. A value no managed API gives (video and sound hardware) is empty.
/// </summary>
internal static class PlatformBindingFactory
{
    public static PlatformBindings CreateHardwareBindings()
    {
        var drive = GetProgramDrive();
        return Create(PlatformType.WindowsDesktop,
            new[]
            {
                Code(BindingKey.WindowsComputer.Bios, Environment.MachineName),
                Code(BindingKey.WindowsComputer.Motherboard, GetSystemKind()),
                Code(BindingKey.WindowsComputer.Processor, GetProcessor()),
                Code(BindingKey.WindowsComputer.Hdd, drive.DriveFormat + " " + drive.TotalSize),
                Code(BindingKey.WindowsComputer.VideoCard, string.Empty),
                Code(BindingKey.WindowsComputer.SoundCards, string.Empty),
                Code(BindingKey.WindowsComputer.WindowsLicense, Environment.OSVersion.VersionString)
            },
            new[]
            {
                Display(DisplayKey.WindowsComputer.ComputerName, Environment.MachineName),
                Display(DisplayKey.WindowsComputer.LocalIpV4, GetLocalIpV4())
            });
    }

    public static PlatformBindings CreateUserBindings()
    {
        var drive = GetProgramDrive();
        return Create(PlatformType.WindowsUser,
            new[]
            {
                Code(BindingKey.WindowsUser.Bios, Environment.MachineName),
                Code(BindingKey.WindowsUser.Motherboard, GetSystemKind()),
                Code(BindingKey.WindowsUser.Processor, GetProcessor()),
                Code(BindingKey.WindowsUser.Hdd, drive.DriveFormat + " " + drive.TotalSize),
                Code(BindingKey.WindowsUser.UserName, Environment.UserDomainName + "\\" + Environment.UserName),
                Code(BindingKey.WindowsUser.VideoCard, string.Empty),
                Code(BindingKey.WindowsUser.WindowsLicense, Environment.OSVersion.VersionString)
            },
            new[]
            {
                Display(DisplayKey.WindowsUser.ComputerName, Environment.MachineName),
                Display(DisplayKey.WindowsUser.UserName, Environment.UserName),
                Display(DisplayKey.WindowsUser.LocalIpV4, GetLocalIpV4())
            });
    }

    /// <summary>
    /// The drive the program runs from, so the binding follows the drive.
    /// </summary>
    public static PlatformBindings CreateDriveBindings()
    {
        var drive = GetProgramDrive();
        return Create(PlatformType.WindowsU3,
            new[]
            {
                Code(BindingKey.WindowsU3.DriveSerial, drive.TotalSize.ToString()),
                Code(BindingKey.WindowsU3.DriveLabel, drive.VolumeLabel),
                Code(BindingKey.WindowsU3.DriveType, drive.DriveType.ToString()),
                Code(BindingKey.WindowsU3.DriveFormat, drive.DriveFormat)
            },
            new[] { Display(DisplayKey.WindowsU3.DriveName, drive.Name) });
    }

    private static PlatformBindings Create(PlatformType platformType, BindingCode[] bindingCodes, DisplayCode[] displayCodes)
    {
        return new PlatformBindings(1) { PlatformType = platformType, BindingCodes = bindingCodes, DisplayCodes = displayCodes };
    }

    private static BindingCode Code(string name, string value)
    {
        return new BindingCode { Name = name, Value = value };
    }

    private static DisplayCode Display(string name, string value)
    {
        return new DisplayCode { Name = name, Value = value };
    }

    private static DriveInfo GetProgramDrive()
    {
        return new DriveInfo(Path.GetPathRoot(FoldersService.WorkingFolder));
    }

    private static string GetSystemKind()
    {
        return Environment.OSVersion.Platform + (Environment.Is64BitOperatingSystem ? " 64-bit" : " 32-bit");
    }

    private static string GetProcessor()
    {
        return Environment.ProcessorCount + " " + Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
    }

    private static string GetLocalIpV4()
    {
        var address = NetworkInterface.GetAllNetworkInterfaces()
            .Where(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(networkInterface => networkInterface.GetIPProperties().UnicastAddresses)
            .FirstOrDefault(unicast => unicast.Address.AddressFamily == AddressFamily.InterNetwork);
        return address == null ? string.Empty : address.Address.ToString();
    }
}
