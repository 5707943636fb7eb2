/// <summary>
/// Byte-sized enum with three play styles: Once, Loop and Poop.
/// </summary>
public enum AnimPalyStyle : byte{
	Once,
	Loop,
	Poop
}
