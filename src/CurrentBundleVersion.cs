/*
 * Exposes the bundle's version string and build number as read-only static strings.
 */
using UnityEngine;

public static class CurrentBundleVersion {
	public static readonly string version = "1.1.6";
	public static readonly string buildNumber = "70";
}
