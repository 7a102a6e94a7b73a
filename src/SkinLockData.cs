/*
 * Serializable lock flag for each skin id, and a model holding the list of flags.
 */
using System.Collections.Generic;
[System.Serializable]
public class SkinLockData {
    public int skinId;
    public int isLock;
}
[System.Serializable]
public class SkinLockModel {
    public List<SkinLockData> infoList;
}
