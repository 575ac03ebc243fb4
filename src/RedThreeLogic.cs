/*
 * Rule checks for a card game in which each card is a byte id, looked up in CardRedThree.AllCards
 * to read its CardNum, and a play is a set of cards sharing one CardNum. The one-argument
 * GetPlayCardsWithTwo groups a hand by CardNum. GetCanPlayCardsFormat and the three-argument
 * overload build on those groups to list what a hand could play against the previous play.
 * CanPlayCardsWithTwo and CompreCardsNum judge one chosen play. Ranking between single cards is
 * left to IsBigger with the player count, and a two-card set whose first card has CardNum 0 is
 * handled as a special bomb.
 */
using System.Collections.Generic;
using UnityEngine;

public class RedThreeLogic
{

    /// <summary>
    /// True for a two-card set whose first card has CardNum 0, or for any set of three or more
    /// cards, whatever their numbers.
    /// </summary>
    public static bool IsBombCards(List<byte> cards)
    {
        if (cards.Count == 2 && CardRedThree.AllCards[cards[0]].CardNum == 0)
        {
            return true;
        }
        if (cards.Count>=3)
        {
            return true;
        }
        return false;
    }




    /// <summary>
    /// A play is valid when it is non-empty and every card has the first card's CardNum; an empty
    /// list returns false. Example: CardNums 7,7,7 give true, and 7,7,9 give false at the third
    /// card.
    /// </summary>
    public static bool CanPlayCards(List<byte> cards)
    {
        if (cards.Count>0)
        {
            var firstCardNum = CardRedThree.AllCards[cards[0]].CardNum;
            foreach(var card in cards)
            {
                var cardNum = CardRedThree.AllCards[card].CardNum;
                if (cardNum!=firstCardNum)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }



    /// <summary>
    /// 搜索当前手中的牌可以出的牌
    /// </summary>
    public static List<List<byte>> GetCanPlayCardsFormat(List<byte> canOutCards, List<byte> lastPlayerOutCards, byte playerNum)
    {
        Dictionary<byte, List<byte>> dicOutCards = GetPlayCardsWithTwo(canOutCards);
        List<List<byte>> listCanOutCards = new List<List<byte>>();
        List<List<byte>> canOutComCards = new List<List<byte>>();
        List<List<byte>> canOutBombCards = new List<List<byte>>();
        List<List<byte>> canOutBigCards = new List<List<byte>>();

        //搜索可压的牌
        foreach (KeyValuePair<byte, List<byte>> keyvalue in dicOutCards)
        {
            // Groups are sorted by size, not rank, and the size match is tested first. Against a
            // two-card last play, a CardNum 0 pair lands among the same-size groups. Example:
            // groups 5×2, 7×3 and 0×2 against two cards put 5×2 and 0×2 in the first list and 7×3
            // in the large list.
            if (keyvalue.Value.Count == lastPlayerOutCards.Count)
            {
                //选择同样个数的牌
                canOutComCards.Add(new List<byte>(keyvalue.Value));
            }
            else if (keyvalue.Value.Count >= 3)
            {
                //最大可以炸弹
                canOutBigCards.Add(new List<byte>(keyvalue.Value));
            }
            else if (keyvalue.Value.Count == 2)
            {
                //鬼炸
                if (CardRedThree.AllCards[keyvalue.Value[0]].CardNum==0)
                {
                    canOutBombCards.Add(new List<byte>(keyvalue.Value));
                }
            }
        }


        // Each of the first two lists is reversed against the dictionary's enumeration order
        // before joining, and the CardNum 0 pairs are appended last without reversal.
        canOutComCards.Reverse();
        listCanOutCards.AddRange(canOutComCards);
        canOutBigCards.Reverse();
        listCanOutCards.AddRange(canOutBigCards);
        listCanOutCards.AddRange(canOutBombCards);
        return listCanOutCards;
    }




    // <summary>
    /// 获取卡牌的对数
    /// </summary>
    /// <returns>The pair card dic.</returns>
    /// <param name="cards">Cards.</param>
    public static Dictionary<byte, List<byte>> GetPlayCardsWithTwo(List<byte> canOutCards)
    {
        // Keys are CardNum values, and each list keeps card ids in input order; an empty hand
        // yields an empty dictionary.
        Dictionary<byte, List<byte>> couldPlayDic = new Dictionary<byte, List<byte>>();
        foreach (var card in canOutCards)
        {
            var cardNum = CardRedThree.AllCards[card].CardNum;
            if (!couldPlayDic.ContainsKey(cardNum))
            {
                couldPlayDic[cardNum] = new List<byte>();
            }
            couldPlayDic[cardNum].Add(card);
        }
        return couldPlayDic;
    }

    // <summary>
    /// 获取卡牌的对数
    /// </summary>
    /// <returns>The pair card dic.</returns>
    /// <param name="cards">Cards.</param>
    public static List<byte> GetPlayCardsWithTwo(List<byte> cards, List<byte> lastCards, byte playerNum)
    {
        List<byte> cardsList = new List<byte>();
        //如果上家出的是鬼炸，直接返回
        if (lastCards.Count == 2 && CardRedThree.AllCards[lastCards[0]].CardNum == 0)
        {
            return cardsList;
        }

        Dictionary<byte, List<byte>> couldPlayDic = GetPlayCardsWithTwo(cards);
        // The result is one flat list of card ids, not separate plays. Each qualifying group is
        // appended whole, and groups smaller than the last play are skipped.
        foreach (KeyValuePair<byte, List<byte>> keyvalue in couldPlayDic)
        {
            if (keyvalue.Value.Count == 2 && (CardRedThree.AllCards[keyvalue.Value[0]].CardNum == 0))
            {
                //鬼炸是最大的
                cardsList.AddRange(keyvalue.Value);
            }
            else if (keyvalue.Value.Count == lastCards.Count)
            {
                //选择同样个数的牌
                if (CompreCardsNum(keyvalue.Value, lastCards, playerNum))
                {
                    cardsList.AddRange(keyvalue.Value);
                    continue;
                }
            }
            else if (keyvalue.Value.Count > lastCards.Count)
            {
                // A larger group of three or more counts as a bomb and is added whole. A pair
                // facing a single adds only those cards that beat the single by IsBigger.
                if (keyvalue.Value.Count >= 3)
                {
                    //最大可以炸弹
                    cardsList.AddRange(keyvalue.Value);
                }
                else
                {
                    foreach (var card in keyvalue.Value)
                    {
                        if (CardRedThree.AllCards[card].IsBigger(CardRedThree.AllCards[lastCards[0]], playerNum))
                        {
                            cardsList.Add(card);
                        }
                    }
                }
            }
        }
        return cardsList;
    }

    /// <summary>
    /// 可以出牌
    /// </summary>
    /// <returns><c>true</c>, if play cards with two was caned, <c>false</c> otherwise.</returns>
    /// <param name="cards">Cards.</param>
    /// <param name="lastCards">出牌</param>
    public static bool CanPlayCardsWithTwo(List<byte> cards, List<byte> lastCards, byte playerNum)
    {
        //鬼炸
        if (cards.Count == 2 && CardRedThree.AllCards[cards[0]].CardNum == 0)
        {
            return true;
        }
        //lastCards是鬼炸
        if (lastCards.Count == 2 && CardRedThree.AllCards[lastCards[0]].CardNum == 0)
        {
            return false;
        }
        //数量相同比大小
        if (cards.Count == lastCards.Count)
        {
            return CompreCardsNum(cards, lastCards, playerNum);
        }
        else if(cards.Count < lastCards.Count)
        {
            // Fewer cards than the previous play never win. More cards win only when there are at
            // least three, so a pair against a single returns false below.
            return false;
        }
        else
        {
            //数量不同两张表示ACE,三张以上表示炸弹
            if (cards.Count <= 2)
            {
                return false;
            }
            else {
                return true;
            }
        } 
    }

    /// <summary>
    /// 是否能反
    /// </summary>
    /// <returns><c>true</c>, if rerasise was caned, <c>false</c> otherwise.</returns>
    public static bool CanRerasise(List<byte> cards, List<byte> rerasiseCards)
    {
        // An empty raise selection returns false. Find returns 0 when nothing matches, so
        // comparing its result with 8 works as a membership test: if the hand holds card id 8, the
        // raise must include it.
        if (rerasiseCards.Count>0)
        {
            //是否有红桃三
            byte heartThreeCardId = cards.Find(var => var == 8);
            if (heartThreeCardId == 8)
            {
                //加注的牌中是否有红桃三
                byte id = rerasiseCards.Find(var => var == heartThreeCardId);
                return id == heartThreeCardId;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 红桃五是否可以出牌
    /// </summary>
    public static bool CanFirstOutCard(List<byte> cards, List<byte> outCards) {
        // Same test as CanRerasise with card id 16: a non-empty play passes only if it includes 16
        // whenever the hand holds 16.
        if (outCards.Count>0)
        {
            byte heartFive = cards.Find(var => var == 16);
            if (heartFive == 16)
            {
                //出的牌中是否有红桃五
                byte id = outCards.Find(var => var == heartFive);
                if (id == heartFive)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
        return false;
    }


    /// <summary>
    /// 比较牌点数大小
    /// </summary>
    /// <returns><c>true</c>, if cards num was comped, <c>false</c> otherwise.</returns>
    /// <param name="cards">Cards.</param>
    /// <param name="cards2">Cards.</param>
    public static bool CompreCardsNum(List<byte> cards, List<byte> cards2, byte playerNum)
    {

        // Both lists are read at index 0, so neither may be empty. Each list is reduced to its
        // highest card by IsBigger, and only those two cards are compared. For example, if
        // IsBigger puts 9 above 4 and 8 above 6, {4,9} against {6,8} is decided by 9 against 8
        // alone.
        byte maxCard1 = cards[0];
        ///比较cards中牌的大小，比较规则是，找到所有牌中最大的牌，按单张的比较规则
        foreach (var card1 in cards)
        {
            if (CardRedThree.AllCards[card1].IsBigger(CardRedThree.AllCards[maxCard1], playerNum))
            {
                maxCard1 = card1;
            }
        }
        byte maxCard2 = cards2[0];
        ///比较cards2中牌的大小，比较规则是，找到所有牌中最大的牌，按单张的比较规则
        foreach (var card2 in cards2)
        {
            if (CardRedThree.AllCards[card2].IsBigger(CardRedThree.AllCards[maxCard2], playerNum))
            {
                maxCard2 = card2;
            }
        }
        //返回最大牌的比较结果
      return  CardRedThree.AllCards[maxCard1].IsBigger(CardRedThree.AllCards[maxCard2], playerNum);
    }

}
