/*
 * Computes match rewards, picks the nearest still-locked skin for a level, and draws random name
 * indices; the last two read from GameFacade.Instance, and the name picker also checks the static
 * nameList.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameRuler
{
    public static int AwardRule(int rank, int goldCount, int baseAward, int goldAward)
    {
        int rankMultiple = 0;
        if(rank == 1)
        {
            rankMultiple = 5;
        }else if(rank == 2)
        {
            rankMultiple = 3;
        }else if(rank == 3)
        {
            rankMultiple = 2;
        }else
        {
            // Any rank other than 1 to 3, including zero or negative values, gets multiplier 1.
            rankMultiple = 1;
        }

        // Example: rank 2, baseAward 10, goldCount 4 and goldAward 2 give 10*3 + 2*4 = 38.
        return (baseAward * rankMultiple) + (goldAward * goldCount);
    }
 
    public static SkinData ResidueLevel(int level)
    {
        SkinData fitSkinLevel = null;
        // -1 means no candidate has been found yet.
        int currentMaxLevel = -1;
        foreach(var item in GameFacade.Instance.skinDict.Values)
        {
            //根据配置数据找到未开启的皮肤中最符合的皮肤
            if(item.lockType == 0)
            {
                  if( currentMaxLevel == -1)                    
                   {
                      if(level <= item.condition)
                      {
                        currentMaxLevel = item.condition;
                        fitSkinLevel = item;
                      }
                   }else{
                        // Keeps the locked skin (lockType 0) with the smallest condition at or
                        // above level; the result stays null if no skin qualifies.
                        if(item.condition >= level && item.condition < currentMaxLevel)
                        {
                            currentMaxLevel =item.condition;
                            fitSkinLevel =item;
                        }
                   }
            }
        }
        return fitSkinLevel;
    }

    public static List<int> nameList = new List<int>();
    public static int GetNameOnlyKey()
    {
        bool isfind = true;
        int key = -1;
        int maxNameCount = GameFacade.Instance.nameListCount;
        if (nameList.Count <= 0)
        {
            // Random.Range with ints excludes the upper bound, so keys run from 0 to maxNameCount
            // - 1.
            return Random.Range(0, maxNameCount);
        }
        while(isfind)
        {
            key = Random.Range(0, maxNameCount);
            // The loop ends once the key is not yet in nameList.
            isfind = nameList.Contains(key);
        }
        return key;
    }
}
