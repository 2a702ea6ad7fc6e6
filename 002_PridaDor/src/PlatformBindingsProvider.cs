/*
 * Maps a platform type to the binding names collected for it and wraps them, with the platform
 * type, in a PlatformBindingKeys. The desktop and user lists hold seven names each; the user list
 * has a user name where the desktop list has sound cards. The U3 list has four drive values and
 * Android has one id.
 */
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Constants;

/// <summary>
/// The binding names used on each platform, as listed in Constants.BindingKey.
/// </summary>
internal static class PlatformBindingsProvider
{
	public static PlatformBindingKeys GetKeysByPlatform(PlatformType platformType)
	{
		string[] names;
		switch (platformType)
		{
			case PlatformType.WindowsDesktop:
				names = new[] { BindingKey.WindowsComputer.Bios, BindingKey.WindowsComputer.Motherboard, BindingKey.WindowsComputer.Processor, BindingKey.WindowsComputer.Hdd, BindingKey.WindowsComputer.VideoCard, BindingKey.WindowsComputer.SoundCards, BindingKey.WindowsComputer.WindowsLicense };
				break;
			case PlatformType.WindowsUser:
				names = new[] { BindingKey.WindowsUser.Bios, BindingKey.WindowsUser.Motherboard, BindingKey.WindowsUser.Processor, BindingKey.WindowsUser.Hdd, BindingKey.WindowsUser.UserName, BindingKey.WindowsUser.VideoCard, BindingKey.WindowsUser.WindowsLicense };
				break;
			case PlatformType.WindowsU3:
				names = new[] { BindingKey.WindowsU3.DriveSerial, BindingKey.WindowsU3.DriveLabel, BindingKey.WindowsU3.DriveType, BindingKey.WindowsU3.DriveFormat };
				break;
			case PlatformType.MobileAndroid:
				names = new[] { BindingKey.MobileAndroid.Id };
				break;
			default:
				// Any other platform gets an empty array, not null, so BindingNames can be
				// iterated without a check.
				names = new string[0];
				break;
		}
		return new PlatformBindingKeys { PlatformType = platformType, BindingNames = names };
	}
}
