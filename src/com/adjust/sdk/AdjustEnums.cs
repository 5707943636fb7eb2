/*
 * Enums for the Adjust SDK: environment, log levels from Verbose 1 to Suppress 7, and JSON binary
 * tags.
 */
namespace com.adjust.sdk
{
	public enum AdjustEnvironment {
		Sandbox = 0,
		Production = 1,
	}

	public enum AdjustLogLevel {
		Verbose = 1,
		Debug = 2,
		Info = 3,
		Warn = 4,
		Error = 5,
		Assert = 6,
		Suppress = 7,
	}

	public enum JSONBinaryTag {
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
	}
}
