/*
 * Serializable skin entry, whose name is an int here, with type, lock type and unlock condition,
 * plus a list model.
 */
using System.Collections.Generic;

[System.Serializable]
public class SkinData {
    public int skinId;
    public int name;
    public int type;
    public int lockType;
    public int condition;
}
[System.Serializable]
public class SkinModel {
    public List<SkinData> infoList;
}
