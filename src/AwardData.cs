/*
 * Serializable award entries (id, type, condition, skin id) and a model that wraps their list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AwardData {
    public int id;
    public int type;
    public int condition;
    public int skinId;

}
[System.Serializable]
public class AwardModel {
    public List<AwardData> infoList;
}
