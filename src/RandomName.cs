/*
 * Builds a name by joining a random entry of NameType1 with a random entry of NameType2 for type
 * 0, or of NameType3 for type 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomName : MonoBehaviour {

    public List<string> NameType1 = new List<string>();
    public List<string> NameType2 = new List<string>();
    public List<string> NameType3 = new List<string>();

    public string GetRandomName(int type)
    {
        string name1 = string.Empty;
        string name2 = string.Empty;
        int name1c = Random.Range(0, NameType1.Count);
        int name2c = Random.Range(0, NameType2.Count);
        int name3c = Random.Range(0, NameType3.Count);
        // NameType1 must not be empty. Any type other than 0 or 1 returns only this first part.
        name1 = NameType1[name1c];
        if(type==0)
        {
            name2 = NameType2[name2c];
        }
        else if(type==1)
        {
            name2 = NameType3[name3c];
        }
       
        return name1 + name2;
    }
}
