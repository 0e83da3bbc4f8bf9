/// <summary>
/// To store the data of Submersible
/// </summary>
public class Submersible : Item
{

}
