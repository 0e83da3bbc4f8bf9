/*
 * Data holder for one save file's summary: icon, name, dates, area, HideValue counts and play and
 * start times.
 */
using gprotocol;
public class SaveInfoModel
{
    public string headIcon;
    public string fileName;
    public string date;
    public GameAreaType areaType;
    public HideValue pokemonNum;
    public HideValue maxLevelNum;
    public HideValue badgeNum;
    public HideValue celeAmountNum;
    public string gameTime;
    public string startTime;
}
