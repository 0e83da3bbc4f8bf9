/// <summary>
/// Map areas numbered from 0; Undefined is -1, so default value 0 is TM_Wood.
/// </summary>
public enum MapAreaType
{
    Undefined = -1,
    TM_Wood = 0,
    TM_naimei,
    TM_Water,
    TM_Suidao,
    TM_Wind,
    TM_Fire,
    TM_weizi,
    TM_shsh,
    TM_Machinery,
    TM_Thunder,
    TM_Pasai,
    TM_Soil,
    TM_Fighting,
    TM_fuben,
    TM_Champion,
}
