/*
 * Pairs a game count with a diamond cost; RootData maps GameNum to DiamondCost, with later
 * duplicates overwriting earlier ones.
 */
using UnityEngine;


public class RedThreeCost
{


    [FieldOrder(1)]
    private uint game_num;

    [FieldOrder(2)]
    private uint diamond_cost;

    public uint GameNum
    {
        get { return game_num; }
        set { game_num = value; }
    }

    public uint DiamondCost
    {
        get { return diamond_cost; }
        set { diamond_cost = value; }
    }

    
}
