/*
 * Declares two string constants used as keys for error messages.
 */
using UnityEngine;

public class LocalizeKeyTest
{
	public const string ERROR_GPS = "error_gps";
	public const string ERROR_NETWORK = "error network";
}
