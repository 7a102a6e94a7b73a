/*
 * Serializable name entry and a model holding the list of names.
 */
using System.Collections.Generic;

[System.Serializable]
public class NameData {
    public string name;
}
[System.Serializable]
public class NameModel {
    public List<NameData> infoList;
}
