/// <summary>
/// To store the data of RigidFruit.
/// </summary>
public class RigidFruit : Item
{

}
