// Stand-in for the package info plug-in: the bundle id and version of the installed app, from the settings
// PACKAGE_BUNDLE_ID and PACKAGE_VERSION. Without them it is the store build (not the au build) at version 1.1.4.
using System;

public static class PackageInfo
{
	private const string DefaultBundleId = "jp.example.game";
	private const string DefaultVersion = "1.1.4";

	public static string bundleId
	{
		get { return Setting("PACKAGE_BUNDLE_ID", DefaultBundleId); }
	}

	public static string version
	{
		get { return Setting("PACKAGE_VERSION", DefaultVersion); }
	}

	/// <summary>
	/// True when the installed version is the given one or later, compared number by number ("1.1.10" is after
	/// "1.1.4"); a missing number counts as 0.
	/// </summary>
	public static bool IsModern(string minVersion)
	{
		string[] installed = version.Split('.');
		string[] wanted = minVersion.Split('.');
		for (int i = 0; i < Math.Max(installed.Length, wanted.Length); i++)
		{
			int have = Part(installed, i);
			int want = Part(wanted, i);
			if (have != want)
			{
				return have > want;
			}
		}
		return true;
	}

	private static int Part(string[] parts, int index)
	{
		int value = 0;
		if (index < parts.Length)
		{
			int.TryParse(parts[index], out value);
		}
		return value;
	}

	private static string Setting(string name, string defaultValue)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? defaultValue : value;
	}
}
