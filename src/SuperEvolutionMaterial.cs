/// <summary>
/// To store the data of SuperEvolutionMaterial
/// </summary>
public class SuperEvolutionMaterial : Item
{

}
