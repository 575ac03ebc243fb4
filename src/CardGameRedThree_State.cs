/*
 * Enumerates game phases as ints numbered from zero in declaration order, Init first.
 */
using UnityEngine;

public enum CardGameRedThree_State
{
    CardGameRedThree_State_Init,
    CardGameRedThree_State_Wash,
    CardGameRedThree_State_Deal,
    CardGameRedThree_State_Show53,
    CardGameRedThree_State_Reraise,
    CardGameRedThree_State_Play,
    CardGameRedThree_State_End,
}
