/*
 * Holds the application version string as a static readonly field.
 */
using UnityEngine;

public static class ApplicatioVersion
{
	public static readonly string version = "1.7.0";
}
