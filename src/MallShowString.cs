/// <summary>
/// Plain data holder pairing an amount, name, icon, hash id and pokemon data.
/// </summary>
public class MallShowString
{
    public int amount;
    public string name;
    public string icon;
    public int hashId;
    public PokemonData _pd;
}
