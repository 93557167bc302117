/*
 * Names the running Windows release ("Windows 10", "Windows Server 2012 R2", ...) from the OS
 * version and, to tell servers from clients, the InstallationType value in the registry.
 * Anything else (not Windows NT, or an unknown version) gives an empty string.
 */
using System;
using Microsoft.Win32;

namespace TorroRia.BLL.Services.Util
{
	public static class WindowsVersionDetector
	{
		public static string GetVersion()
		{
			OperatingSystem os = Environment.OSVersion;
			if (os.Platform != PlatformID.Win32NT)
			{
				return "";
			}
			bool server = false;
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
			{
				if (key != null)
				{
					server = "Server".Equals(key.GetValue("InstallationType"));
				}
			}
			switch (os.Version.Major * 10 + os.Version.Minor)
			{
				case 100: return server ? "Windows Server 2016 Technical Preview" : "Windows 10";
				case 63: return server ? "Windows Server 2012 R2" : "Windows 8.1";
				case 62: return server ? "Windows Server 2012" : "Windows 8";
				case 61: return server ? "Windows Server 2008 R2" : "Windows 7";
				case 60: return server ? "Windows Server 2008" : "Windows Vista";
				default: return "";
			}
		}
	}
}
