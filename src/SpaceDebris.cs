/// <summary>
/// To store the data of SpaceDebris
/// </summary>
public class SpaceDebris : Item
{

}
