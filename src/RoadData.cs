/*
 * Serializable road entry (id and name) and a model holding the list of roads.
 */
using System.Collections.Generic;


[System.Serializable]
public class RoadData {
    public int id;
    public string name;
}
[System.Serializable]
public class RoadModel {
    public List<RoadData> infoList;
}
