/*
 * Serializable road skin entry with skin and background names, plus a model holding their list.
 */
using System.Collections.Generic;


[System.Serializable]
public class RoadSkinData {
    public int id;
    public string skin;
    public string bg;
}
[System.Serializable]
public class RoadSkinModel {
    public List<RoadSkinData> infoList;
}
