/// <summary>
/// FontType numbers styles from 0; Fonts lists simhei and cartoon.
/// </summary>
public enum FontType
{
    Default = 0,
    Boldface,
    Cartoon,
}
public enum Fonts
{
    simhei,
    cartoon
};
