/*
 * Card model for a 54-card game with rank weights. The static constructor builds AllCards once,
 * with each card's Index equal to its position in the list, and fills two lists of those indices,
 * ReraiseCanOut and FirstCanOut. GetWeight turns a card number and suit into a rank that depends
 * on the playerNum argument. IsBigger compares two cards by that rank, so both sides are always
 * weighed with the same playerNum.
 */
using UnityEngine;
using System.Collections.Generic;
using GameNetwork;

public class CardRedThree 
{
    GameNetwork.CardSuit cardSuit;
    byte cardNum;
    /// <summary>
    /// Position of this card in AllCards; the static constructor keeps the two equal for every card
    /// it builds, so an index value can look up AllCards directly.
    /// </summary>
    byte index;
    /// <summary>
    /// All 54 cards in order: numbers 1 to 13, four suits each (heart, diamond, spade, club), then
    /// the black and red jokers at 52 and 53.
    /// </summary>
    static public List<CardRedThree> AllCards;
    static public List<byte> ReraiseCanOut;
    static public List<byte> FirstCanOut;
    

    public CardRedThree(CardSuit suit, byte num, byte indx)
    {
        cardSuit = suit;
        cardNum = num;
        index = indx;
    }

    public CardSuit CardSuit
    {
        get { return cardSuit; }
    }

    public byte CardNum
    {
        get { return cardNum; }
    }

    public byte Index
    {
        get { return index; }
    }

    /// <summary>
    /// True only when this card's weight is strictly higher; equal weights, such as two 7s of
    /// different suits, give false.
    /// </summary>
    public bool IsBigger(CardRedThree cards, byte playerNum)
    {
        return this.GetWeight(playerNum) > cards.GetWeight(playerNum);
    }

    /// <summary>
    /// Maps a card to a rank from 1 to 16: numbers 5 to 13 get 1 to 9, number 1 gets 10, number 2
    /// gets 11, number 4 gets 13, and number 3 gets 12 or the boosted 14 depending on suit and
    /// playerNum. Any number outside 0 to 13 gets 0.
    /// </summary>
    public byte GetWeight(byte playerNum)
    {
        byte Weight = 0;
        // Suit matters only for numbers 3 and 0; every other number weighs the same in all four
        // suits.
        switch (cardNum)
        {
            case 5:
                Weight = 1;
                break;
            case 6:
                Weight = 2;
                break;
            case 7:
                Weight = 3;
                break;
            case 8:
                Weight = 4;
                break;
            case 9:
                Weight = 5;
                break;
            case 10:
                Weight = 6;
                break;
            case 11:
                Weight = 7;
                break;
            case 12:
                Weight = 8;
                break;
            case 13:
                Weight = 9;
                break;
            case 1:
                Weight = 10;
                break;
            case 2:
                Weight = 11;
                break;
            // A 3 outranks a 4 only when boosted to 14: with playerNum 3 only the heart 3 is
            // boosted, with 5 or 6 the heart and diamond 3s are, and with 4 or any other value no
            // 3 is. Example: the heart 3 at playerNum 5 weighs 14, so it beats a 4 (13) but loses
            // to either joker.
            case 3:
                switch (playerNum)
                {
                    case 3:
                        if (cardSuit == CardSuit.Card_Suit_Heart)
                        {
                           Weight = 14;
                        }
                        else
                        {
                            Weight = 12;
                        }
                        break;
                    case 4:
                        Weight = 12;
                        break;
                    case 5:
                    case 6:
                        if (cardSuit == CardSuit.Card_Suit_Heart || cardSuit == CardSuit.Card_Suit_Diamond)
                        {
                            Weight = 14;
                        }
                        else
                        {
                            Weight = 12;
                        }
                        break;

                    default:
                        Weight = 12;
                        break;
                }
                break;

            case 4:
                Weight = 13;
                break;

            // Number 0 marks the jokers: black weighs 15 and red 16, so the red joker is the
            // highest card; a number 0 with any other suit is weighed like the black joker.
            case 0:

                switch (cardSuit)
                {
                    case CardSuit.Card_Suit_Joker_Black:
                        Weight = 15;
                        break;
                    case CardSuit.Card_Suit_Joker_Red:
                        Weight = 16;
                        break;

                    default:
                        Weight = 15;
                        break;
                }
                break;

            default:
                break;
        }

        return Weight;
    }

    /// <summary>
    /// Runs once before the class is first used, so AllCards, ReraiseCanOut and FirstCanOut are
    /// ready for any static access.
    /// </summary>
    static CardRedThree()
    {
        List<CardRedThree> AllC = new List<CardRedThree>();
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 1,0));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 1,1));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 1,2));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 1,3));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 2, 4));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 2, 5));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 2, 6));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 2, 7));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 3, 8));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 3, 9));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 3, 10));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 3, 11));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 4, 12));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 4, 13));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 4, 14));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 4, 15));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 5, 16));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 5, 17));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 5, 18));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 5, 19));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 6, 20));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 6, 21));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 6, 22));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 6, 23));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 7, 24));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 7, 25));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 7, 26));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 7, 27));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 8, 28));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 8, 29));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 8, 30));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 8, 31));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 9, 32));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 9, 33));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 9, 34));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 9, 35));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 10, 36));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 10, 37));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 10, 38));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 10, 39));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 11, 40));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 11, 41));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 11, 42));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 11, 43));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 12, 44));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 12, 45));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 12, 46));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 12, 47));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Heart, 13, 48));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Diamond, 13, 49));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Spade, 13, 50));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Club, 13, 51));

        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Joker_Black, 0,52));
        AllC.Add(new CardRedThree(CardSuit.Card_Suit_Joker_Red, 0, 53));
        AllCards = AllC;

        // Indices into AllCards: 8, 10 and 11 are the heart, spade and club 3s; the diamond 3 at
        // index 9 is not listed.
        List<byte> reraiseList = new List<byte>();
        reraiseList.Add(8);//CardSuit 为0
        reraiseList.Add(10);//CardSuit 为2
        reraiseList.Add(11);//CardSuit 为3
        ReraiseCanOut = reraiseList;

        // Indices 16 to 19 are the four cards with number 5.
        List<byte> firstList = new List<byte>();
        firstList.Add(16);//5
        firstList.Add(17);//5
        firstList.Add(18);//5
        firstList.Add(19);//5

        FirstCanOut = firstList;
    }

}
