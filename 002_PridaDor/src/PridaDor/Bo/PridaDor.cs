/*
 * Defines the numeric codes this licensing client uses for message kinds, platforms, project
 * states, protection schemes and popups, plus paired result codes: server results in Bo.Core, and
 * client results in Constants that mostly extend them. SelfHashService compares a SHA-256 of the
 * calling assembly's file, read from the working folder, with an expected byte array.
 * TextValidation checks e-mail text against a compiled pattern. BackgroundThread runs one worker
 * delegate at a time with cooperative cancellation, and hands terminated workers to a helper
 * thread that aborts them. BaseThread wraps BackgroundThread for subclasses, and two fixed-size
 * structs describe envelopes for native marshalling.
 */
using System;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;
namespace PridaDor.Bo
{
	/// <summary>
	/// Requests and responses alternate, so every request has an even ordinal and its response the
	/// next odd one: ActivationRequest is 0, ActivationResponse 1, and UnbindManyHardwareResponse
	/// 17.
	/// </summary>
	public enum MessageType
	{
		ActivationRequest,
		ActivationResponse,
		RegistrationRequest,
		RegistrationResponse,
		RenewalRequest,
		RenewalResponse,
		LicenseValidationRequest,
		LicenseValidationResponse,
		UnbindHardwareRequest,
		UnbindHardwareResponse,
		GetRemoteServicesRequest,
		GetRemoteServicesResponse,
		CheckUpdatesRequest,
		CheckUpdatesResponse,
		SubscribeForNewsRequest,
		SubscribeForNewsResponse,
		UnbindManyHardwareRequest,
		UnbindManyHardwareResponse
	}
}
namespace PridaDor.Bo
{
	/// <summary>
	/// Values are numbered explicitly, so stored or serialized numbers keep their meaning if
	/// members are reordered.
	/// </summary>
	[Serializable]
	public enum PlatformType
	{
		WindowsDesktop = 0,  
		WindowsU3      = 1,
		WindowsUser    = 2,
		LinuxUser      = 3,
		MacUser        = 4,
		MobileAndroid  = 5,
		MobileIOs      = 6,
		Tv			     = 7,
		Watch		     = 8
	}
}
namespace PridaDor.Bo
{
	/// <summary>
	/// Numbering starts at 1, so default(ProjectStatus) is 0 and matches no named member.
	/// </summary>
	[Serializable]
	public enum ProjectStatus
	{
		Active      = 1,
		Paused      = 2,
		Blocked     = 3,
		Redemption  = 4,
		ToDestroy   = 5
	}
}
namespace PridaDor.Bo
{
	public enum ProtectionScheme
	{
		Online      = 0,
		SemiOnline  = 1,
		Offline     = 2,
		NonProgrammableProtectionArmorite = 3
	}
}
namespace PridaDor.Bo
{
	/// <summary>
	/// None and All sit outside the real request kinds, which run from Activation (1) to
	/// UnbindManyHardware (8).
	/// </summary>
	public enum RequestType
	{
		None,
		Activation,
		Registration,
		Renewal,
		LicenseValidation,
		GetRemoteServices,
		CheckUpdates,
		SubscribeForNews,
		UnbindManyHardware,
		All
	}
}
namespace PridaDor.Bo.Core
{
	public enum ActivationResponseCode
	{
		Ok,
		WrongRequest,
		ProjectIsPaused,
		ProjectIsBlocked,
		NoTrialPeriod,
		TrialIsExpired
	}
}
namespace PridaDor.Bo.Core
{
	public enum CheckUpdatesResponseCode
	{
		Ok,
		WrongRequest,
		TooFrequently,
		NotAvailableInSubscription
	}
}
namespace PridaDor.Bo.Core
{
	public enum LicenseExpirationType
	{
		NotExpires,
		ExpiresAfterDaysRegistration,
		ExpiresAfterDaysCreation,
		ExpiresOnDate
	}
}
namespace PridaDor.Bo.Core
{
	public enum LicenseValidationResponseCode
	{
		Ok,
		WrongRequest,
		ProjectIsBlocked,
		LicenseIsNotAvailable,
		LicenseIsBlocked,
		LicenseIsExpired,
		SupportIsExpired,
		HardwareIsNotAssigned
	}
}
namespace PridaDor.Bo.Core
{
	public enum RegistrationResponseCode
	{
		Ok,
		WrongRequest,
		ProjectIsPaused,
		ProjectIsBlocked,
		LicenseIsNotAvailable,
		LicenseIsBlocked,
		LicenseIsExpired,
		SupportIsExpired,
		LicenseIsFrozen,
		ComputersLimit,
		WrongLicenseCode,
		ComputersLimitUnbindAllowed
	}
}
namespace PridaDor.Bo.Core
{
	/// <summary>
	/// Ok is the only member, so every value of this type that the code creates is 0.
	/// </summary>
	public enum RemoteServicesResponseCode
	{
		Ok
	}
}
namespace PridaDor.Bo.Core
{
	public enum RenewalResponseCode
	{
		Ok,
		WrongRequest,
		LicenseIsNotAvailable,
		RenewalIsNotAvailable,
		LicenseIsBlocked,
		RenewalIsBlocked,
		LicenseModeIsDifferent,
		LicenseTypeIsDifferent,
		LicenseNeverExpires,
		SupportNeverExpires,
		RenewalWasUsed,
		ProjectIsBlocked,
		WrongRenewalCode,
		WrongLicenseCode
	}
}
namespace PridaDor.Bo.Core
{
	public enum SubscribeForNewsResponseCode
	{
		Ok,
		WrongRequest,
		WrongEmail,
		AlreadySubscribed
	}
}
namespace PridaDor.Bo.Core
{
	public enum UnbindHardwareResponseCode
	{
		Ok,
		LicenseNotFound,
		HardwareNotFound
	}
}
namespace PridaDor.Bo.PluginsXml
{
	public enum PopupCloseBehavior
	{
		CloseWindow,
		CloseSoftware
	}
}
namespace PridaDor.Bo.PluginsXml
{
	public enum PopupSupportType
	{
		Email,
		WebPage
	}
}
namespace PridaDor.Bo.PluginsXml
{
	public enum ShowActivationPopupType
	{
		DoNotShow,
		ShowOnLaunch,
		NextTime
	}
}
namespace PridaDor.Bo.PluginsXml
{
	public enum ShowRegistrationPopupType
	{
		DoNotShow,
		ShowOnEachDayX,
		ShowOnEachLaunchX,
		ShowWhenTrialIsFinished
	}
}
namespace PridaDor.Constants
{
	/// <summary>
	/// The first six members repeat ActivationResponseCode in the same order, so a server value
	/// cast to int keeps its name here. Later members are outcomes that exist only on the client
	/// side.
	/// </summary>
	public enum ClientActivationResponseCode
	{
		Ok,
		WrongRequest,
		ProjectIsPaused,
		ProjectIsBlocked,
		NoTrialPeriod,
		TrialIsExpired,
		NotRequired,
		AlreadyActivated,
		AlreadyRegistered,
		CannotActivate,
		CannotCreateCertificate
	}
}
namespace PridaDor.Constants
{
	/// <summary>
	/// Members 0 to 3 match CheckUpdatesResponseCode; OkButCache and CannotCheck exist only on the
	/// client side.
	/// </summary>
	public enum ClientCheckUpdatesResponseCode
	{
		Ok,
		WrongRequest,
		TooFrequently,
		NotAvailableInSubscription,
		OkButCache,
		CannotCheck
	}
}
namespace PridaDor.Constants
{
	public enum ClientDeactivateSoftwareResponseCode
	{
		Ok,
		NotActivated,
		CannotDeactivate
	}
}
namespace PridaDor.Constants
{
	/// <summary>
	/// These values do not line up with UnbindHardwareResponseCode: LicenseNotFound is 1 there and
	/// 2 here, so a numeric cast between the two changes the meaning.
	/// </summary>
	public enum ClientDeregisterSoftwareResponseCode
	{
		Ok,
		WrongRequest,
		LicenseNotFound,
		HardwareNotFound,
		CannotDeregister
	}
}
namespace PridaDor.Constants
{
	public enum ClientLicenseValidationResponseCode
	{
		Ok,
		WrongRequest,
		ProjectIsBlocked,
		LicenseIsNotAvailable,
		LicenseIsBlocked,
		LicenseIsExpired,
		SupportIsExpired,
		HardwareIsNotAssigned,
		CannotValidate,
		AlreadyValidated,
		FeatureIsDisabled
	}
}
namespace PridaDor.Constants
{
	/// <summary>
	/// The first twelve members match RegistrationResponseCode by name and number; the client-only
	/// codes start at CannotDeregister (12).
	/// </summary>
	public enum ClientRegistrationResponseCode
	{
		Ok,
		WrongRequest,
		ProjectIsPaused,
		ProjectIsBlocked,
		LicenseIsNotAvailable,
		LicenseIsBlocked,
		LicenseIsExpired,
		SupportIsExpired,
		LicenseIsFrozen,
		ComputersLimit,
		WrongLicenseCode,
		ComputersLimitUnbindAllowed,
		CannotDeregister,
		CannotRegister,
		CannotCreateCertificate,
		CannotUnbind,
		ActivationNotFound
	}
}
namespace PridaDor.Constants
{
	public enum ClientRenewalResponseCode
	{
		Ok,
		WrongRequest,
		LicenseIsNotAvailable,
		RenewalIsNotAvailable,
		LicenseIsBlocked,
		RenewalIsBlocked,
		LicenseModeIsDifferent,
		LicenseTypeIsDifferent,
		LicenseNeverExpires,
		SupportNeverExpires,
		RenewalWasUsed,
		ProjectIsBlocked,
		WrongRenewalCode,
		WrongLicenseCode,
		CannotRenew,
		CannotCreateCertificate
	}
}
namespace PridaDor.Constants
{
	public enum ClientSubscribeForNewsResponseCode
	{
		Ok,
		WrongRequest,
		WrongEmail,
		AlreadySubscribed,
		CannotSubscribe
	}
}
namespace PridaDor.Constants
{
	public enum Dimension
	{
		Minutes,
		Hours,
		Days,
		Weeks,
		Months
	}
}
namespace PridaDor.Constants
{
	public enum PopupType
	{
		TrialActivationDirectly,
		TrialRegistrationDirectly,
		TrialActivationByEmail,
		TrialRegistrationByEmail,
		RetailRegistrationDirectly,
		RetailRegistrationByEmail,
		LicenseRenewalDirectly,
		LicenseRenewalByEmail,
		All
	}
}
namespace PridaDor.Constants
{
	public enum ProxyType
	{
		NoProxy,
		IeProxy,
		Custom
	}
}
namespace PridaDor.Services
{
	public class SelfHashService
	{
		/// <summary>
		/// One hash object is held in a static field and shared by every call.
		/// </summary>
		private static readonly SHA256Managed _sha256ManagedDotNet = new SHA256Managed();
		
		/// <summary>
		/// Only the file name of the calling assembly's location is kept, and the bytes are read
		/// from that name inside Local.FoldersService.WorkingFolder. A failed read returns false.
		/// </summary>
		public static bool IsValid(byte[] expectedBytes)
		{
			string   fileName         = Path.GetFileName(Assembly.GetCallingAssembly().Location);
			byte[]   currentHashBytes;
			if (!CertificateFile.TryReadAllBytes(Path.Combine(Local.FoldersService.WorkingFolder, fileName), out currentHashBytes)) return false;
			return IsValidAsTextDotNet(currentHashBytes, expectedBytes);
		}
		
		/// <summary>
		/// The replacement step runs first, and a false result ends the check. Only then is the
		/// SHA-256 of currentHashBytes computed, brought to expectedBytes.Length and compared with
		/// expectedBytes, so expectedBytes decides the compared length.
		/// </summary>
		private static bool IsValidAsTextDotNet(byte[] currentHashBytes, byte[] expectedBytes)
		{
			var     xXORKeyBytes      = ByteSearch.ArrayExpander(new byte[1], expectedBytes.Length);
			if (!ByteArrayPatcher.TryReplaceWithStride(currentHashBytes, expectedBytes, 0, xXORKeyBytes, xXORKeyBytes.Length)) return false;
			var     currentHashBytes2 = ByteSearch.ArrayExpander(_sha256ManagedDotNet.ComputeHash(currentHashBytes), expectedBytes.Length);
			if (!ArrayComparer.Compare(expectedBytes, currentHashBytes2)) return false;
			return true;
		}
	}
}
namespace PridaDor.Services
{
	public static class TextValidation
	{
		/// <summary>
		/// Built once, when the type is first used, from a resource string, and compiled.
		/// </summary>
		public static readonly Regex EmailPattern = new Regex(ResourceCache.GetString(656752480), RegexOptions.Compiled);
		
		/// <summary>
		/// Null or empty input returns false before the regex runs. The input is lowercased first,
		/// so "A@B" and "a@b" give the same result.
		/// </summary>
		public static bool IsEmailValid(string email)
		{
			if (String.IsNullOrEmpty(email))
				return false;
			return EmailPattern.IsMatch(email.ToLower());
		}
	}
}
namespace PridaDor.Services.Threads
{
	/// <summary>
	/// Only one worker runs at a time. TerminateAsync detaches the running worker at once and
	/// queues it, and a separate cancel thread aborts the queued workers one by one.
	/// </summary>
	public class BackgroundThread : IDisposable
	{
		/// <summary>
		/// WaitForExit makes Finish poll until the aborted thread has stopped, instead of returning
		/// right after the abort.
		/// </summary>
		private sealed class ThreadEntry
		{
			public          Thread Thread;
			public readonly bool   WaitForExit;

			public ThreadEntry(Thread thread, bool waitForExit)
			{
				Thread      = thread;
				WaitForExit = waitForExit;
			}
		}

		private Thread                     _backgroundThread;
		private Thread                     _cancelThread;
		/// <summary>
		/// Read only in RunAsync, so a change affects the next started worker, not the running one.
		/// </summary>
		private ApartmentState             _apartmentState   = ApartmentState.MTA;
		private readonly List<ThreadEntry> _threadsToFinish = new List<ThreadEntry>();
    private bool                       _cancellationPending;
    /// <summary>
    /// Set per run to the first ten characters of a new GUID, that is eight hex digits, a dash and
    /// one more hex digit.
    /// </summary>
    private string                     _hashCode;

 		public void SetApartmentState(ApartmentState apartmentState) => _apartmentState = apartmentState;
    
 		/// <summary>
 		/// Terminates without waiting. Being an explicit implementation, it is reached only through
 		/// an IDisposable reference or a using block.
 		/// </summary>
 		void IDisposable.Dispose() => TerminateAsync(false);

		public string HashCode => _hashCode;

		public bool CancellationPending => _cancellationPending;

		/// <summary>
		/// Cancellation is cooperative: this only sets a flag, which the worker must read through
		/// CancellationPending or Sleep. RunAsync clears it again.
		/// </summary>
		public void CancelAsync() => _cancellationPending = true;

		public bool IsBusy => IsThreadRunning(_backgroundThread);

		private static bool IsThreadRunning(Thread t) => (t != null && t.IsAlive);

		/// <summary>
		/// Returns true on every path. With WaitForExit it polls up to 100 times at 10 ms, about
		/// one second, then stops waiting and drops the reference either way.
		/// </summary>
		private static bool Finish(ThreadEntry t)
		{
			if (!IsThreadRunning(t.Thread))
				return true;
			t.Thread.Abort();
			var timeout = 0;
			if (t.WaitForExit)
				while (t.Thread.ThreadState != System.Threading.ThreadState.Aborted && t.Thread.ThreadState != System.Threading.ThreadState.Stopped)
				{
			    System.Threading.Thread.Sleep(10);
			    if (++timeout >= 100) break;
				}
			t.Thread = null;
			return true;
		}
    
		private void CancelPending()
		{
			while (true)
			{
				ThreadEntry entry;
				// The queue is read and found empty under the lock, and _cancelThread cleared there,
				// so an entry added after that starts a new cancel thread.
				lock(_threadsToFinish)
				{
					if (_threadsToFinish.Count == 0) { _cancelThread = null; return; }
					entry = _threadsToFinish[0];
				}
				// The entry is removed only after Finish returns, and Finish runs outside the
				// lock, so TerminateAsync callers are not blocked while a thread is aborted.
				if(Finish(entry)) lock(_threadsToFinish) _threadsToFinish.RemoveAt(0);
			}
		}

		public bool TerminateAsync() => TerminateAsync(false);

		/// <summary>
		/// Returns false and clears the field when no worker is alive. Otherwise the worker is
		/// queued and _backgroundThread cleared at once, so IsBusy turns false and RunAsync can
		/// start a new worker while the old one is still being aborted.
		/// </summary>
		public bool TerminateAsync(bool bSmallWait)
    {
    	if(!IsThreadRunning(_backgroundThread))
    	{
    		_backgroundThread = null;
    		return false;
    	}
    	lock (_threadsToFinish)
	    {
		    	_threadsToFinish.Add(new ThreadEntry(_backgroundThread, bSmallWait));
					_backgroundThread = null;
	    	// Starting the cancel thread inside the same lock that CancelPending uses to clear it
	    	// means at most one cancel thread drains the queue.
	    	if(IsThreadRunning(_cancelThread)) return true;
				_cancelThread = new Thread(CancelPending){IsBackground = true};
				_cancelThread.Start();
	    }
			return true;
    }

		/// <summary>
		/// Returns false without changing any state while a worker is alive. The new thread copies
		/// the caller's cultures and is a background thread, so it does not keep the process
		/// running.
		/// </summary>
		public bool RunAsync(ThreadStart startDelegate)
    {
    	if(IsBusy) return false;
    	_hashCode            = Guid.NewGuid().ToString().Remove(10);
      _cancellationPending = false;
      _backgroundThread    = new Thread(startDelegate) {CurrentCulture = Thread.CurrentThread.CurrentCulture, CurrentUICulture = Thread.CurrentThread.CurrentUICulture, IsBackground = true};
			// The apartment state can only be set before Start.
			_backgroundThread.SetApartmentState(_apartmentState);
      _backgroundThread.Start();
			return true;
    }
    
		/// <summary>
		/// Uses a single step, so the flag is checked once and then the whole time is slept.
		/// </summary>
		public static bool Sleep(BackgroundThread btToCheck, int iSleepMSec) => Sleep(btToCheck, iSleepMSec, iSleepMSec);

		/// <summary>
		/// Returns false for a null thread or on cancellation, and true once the time is used up.
		/// The flag is checked before each step. Example: 250 and 100 sleep three times (250, 150,
		/// 50, then -50 left), 300 ms in all. iSleepDelayMSec must be positive, or the remaining
		/// time never drops.
		/// </summary>
		public static bool Sleep(BackgroundThread btToCheck, int iSleepMSec, int iSleepDelayMSec)
		{
			if(btToCheck == null) return false;
			while(iSleepMSec > 0)
			{
				if (btToCheck.CancellationPending) return false;
				System.Threading.Thread.Sleep(iSleepDelayMSec);
				iSleepMSec -= iSleepDelayMSec;
			}
			return true;
		}
	}
}
namespace PridaDor.Services.Threads
{
	/// <summary>
	/// Subclasses override Thread to supply the work. A RunAsync call while a run is busy is
	/// ignored.
	/// </summary>
	public class BaseThread
	{
		private readonly BackgroundThread _thread = new BackgroundThread();
		
		public void RunAsync()
		{
			if (_thread.IsBusy) return;
			_thread.RunAsync(Thread);
		}

		protected void SetApartmentState(ApartmentState apartmentState) => _thread.SetApartmentState(apartmentState);

		/// <summary>
		/// Blocks the caller by polling in 100 ms steps until the worker ends.
		/// </summary>
		public void Wait()
		{
			while (_thread.IsBusy)
				Services.Threads.BackgroundThread.Sleep(_thread, 100);
		}

		/// <summary>
		/// The default body does nothing, so without an override the started thread ends at once.
		/// </summary>
		protected virtual void Thread(){}
	}
}
internal interface IValueEnumerableBase {
	IValueEnumeratorBase GetEnumeratorBase ();
}
internal interface IValueEnumerable<T0> : IValueEnumerableBase {
	// Methods
	IValueEnumerator<T0> GetEnumerator ();
}
internal interface IValueDisposable {
	// Methods
	void Dispose ();
}
/// <summary>
/// The new Current returns T0 and hides the object-returning Current of IValueEnumeratorBase.
/// Dispose comes from IValueDisposable, not from System.IDisposable.
/// </summary>
internal interface IValueEnumerator<T0> : IValueEnumeratorBase, IValueDisposable {
	new T0 Current ();
}
internal interface IValueEnumeratorBase {
	// Methods
	bool MoveNext ();
	object Current ();
	void Reset ();
}
/// <summary>
/// Sequential layout with Pack=1 adds no padding. With the default ANSI character set each
/// ByValTStr char is one byte, so the struct marshals to 4+4+520+2048+8192+35 = 10803 bytes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack=1)]
internal struct Envelope {
	/// <summary>
	/// Marshalled as an unsigned 32-bit value, so a negative int is written as its unsigned bit
	/// pattern.
	/// </summary>
	[MarshalAs(UnmanagedType.U4)]
	public int SystemMessageType;
	[MarshalAs(UnmanagedType.U4)]
	public int Version;
	/// <summary>
	/// SizeConst includes the terminator, so at most 519 characters of the string are marshalled.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 520)]
	public string EncryptedMessage;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
	public string Title;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8192)]
	public string MD5Key;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 35)]
	public string HashMD5MessageKey;
}
/// <summary>
/// Same fields as Envelope plus ProjectId, which adds 37 bytes, for 10840 bytes in all.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack=1)]
internal struct IdentifiedEnvelope {
	[MarshalAs(UnmanagedType.U4)]
	public int SystemMessageType;
	[MarshalAs(UnmanagedType.U4)]
	public int Version;
	/// <summary>
	/// ProjectId sits between Version and EncryptedMessage, so every later field is at a different offset
	/// than in Envelope; the two layouts cannot be used for each other. 37 characters hold the
	/// 36-character GUID text and its terminator.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
	public string ProjectId;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 520)]
	public string EncryptedMessage;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
	public string Title;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8192)]
	public string MD5Key;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 35)]
	public string HashMD5MessageKey;
}
