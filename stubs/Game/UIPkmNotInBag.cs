// Stand-in for the battle engine's record of a pokemon shown on the battle stage that is not in the player's
// bag (an enemy or rented one); the battle engine that fills it is not here. Only its icon name is read.
public class UIPkmNotInBag
{
    public string pkmIcon;
}
