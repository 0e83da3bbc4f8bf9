/// <summary>
/// To store the data of StoneBreaker
/// </summary>
public class StoneBreaker : Item
{

}
