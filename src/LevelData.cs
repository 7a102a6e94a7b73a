/*
 * Serializable per-level settings (road, skin, AI count, speeds, rewards and rank) and a model
 * holding the list of levels.
 */
using System.Collections.Generic;

[System.Serializable]
public class LevelData {
    public int id;
    public int roadId;
    public int skinId;
    public int aICount;
    public int baseSpeed;
    public int midFloat;
    public int topFloat;
    public int baseAward;
    public int goldAward;
    public int rank;
}
[System.Serializable]
public class LevelModel {
    public List<LevelData> infoList;
}
