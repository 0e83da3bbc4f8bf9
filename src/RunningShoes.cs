/// <summary>
/// To store the data of RunningShoes
/// </summary>
public class RunningShoes : Item
{

}
