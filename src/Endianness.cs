/// <summary>
/// Byte order choice: LittleEndian is 0 and BigEndian is 1.
/// </summary>
public enum Endianness
{
	LittleEndian,
	BigEndian, 
}
