using UnityEngine;
using UnityEngine.Serialization;


/// <summary>
/// Base class for cosmetic selections that can be bought with coins.
/// </summary>
public class SkinBase : ScriptableObject
{
    [Space]
    public string unlockAchievementId;
    public int purchaseCost;

    [Space]
    public Sprite thumbnail;

    [Space]
    [FormerlySerializedAs("limitedToFeature")]
    [FormerlySerializedAs("abCohortOnly")]
    public string featureOnly;
}
