/*
 * Asset holding the turntable setup: each slot's Id, reward amount and Order on the wheel, plus a
 * list of probability tables, one per spin of a cycle.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TurntableConfig", menuName = "CreateTurntableConfig", order = 0)]
public class TurntableConfig : ScriptableObject
{
    [System.Serializable]
    public struct DiamondClass
    {
        public int Id;
        public int Diamond;
        public int Order;
    }

    [System.Serializable]
    public struct Probability
    {
        public List<ProbabilityItem> ProbabilityList;
    }

    [System.Serializable]
    public struct ProbabilityItem
    {
        public int Id;
        /// <summary>
        /// Percent weight matched against a roll of 1 to 100. Zero entries are skipped.
        /// </summary>
        public int Probability;
    }

    public List<DiamondClass> m_DiamondList = new List<DiamondClass>();
    public List<Probability> m_ProbabilityList = new List<Probability>();
}
