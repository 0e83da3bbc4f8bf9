/*
 * A ScriptableObject asset holding five editable lists of GameAreaType values, one list per area
 * category.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaAllowMar : ScriptableObject {

    
    public List<GameAreaType> allowFlyAreas;
    public List<GameAreaType> allowreflectionAreas;
    public List<GameAreaType> allowBicycleAreas;
    public List<GameAreaType> allCaveAreas;
    public List<GameAreaType> lmaskAreas;
}
