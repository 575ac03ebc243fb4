// Stand-in for the game server's rounds: ready and start, the deal, the "show threes" (reraise) turns,
// the play turns checked with the project's own RedThreeLogic, rankings, results, room end,
// surrender, re-entry into a running round, and acting for offline players.
using System;
using System.Collections.Generic;
using System.Linq;
using GameNetwork;

namespace GameServer
{
    class Round
    {
        public List<byte>[] Hands;
        public int[] Ranks;
        public int Finished;
        public bool Playing;                 // false while threes are shown, true in the play turns
        public int Turn;
        public int Seq;                      // counts turns, so a delayed action knows it is stale
        public DateTime TurnStart;
        public List<ReraiseInfoWithRoleID> Reraises = new List<ReraiseInfoWithRoleID>();
        public uint Heart5, Diamond3, Heart3;
        public bool First, Wind;
        public List<byte> Last;              // the play to beat, null when the turn leads
        public int LastSeat, Passes;
        public List<PlayCard_Info> Trick = new List<PlayCard_Info>();
        public byte Bombs;
    }

    public partial class Server
    {
        const byte Heart3 = 8, Diamond3 = 9, Heart5 = 16;

        bool AllReady(Room room)
        {
            return room.Seats.All(s => s != null && s.Ready);
        }

        void Ready(Role r, uint code)
        {
            Room room = Find(code);
            Player_Ready_Result result = room == null ? Player_Ready_Result.Player_Ready_Result_Fail_Room_Not_Exist
                : r.Room != room ? Player_Ready_Result.Player_Ready_Result_Fail_Player_Not_In_Room : Player_Ready_Result.Player_Ready_Result_Success;
            Send(r, new S2C_Response_Game_Ready { Result = (uint)result });
            if (result == Player_Ready_Result.Player_Ready_Result_Success)
            {
                SetReady(room, SeatOf(room, r));
            }
        }

        void SetReady(Room room, int pos)
        {
            room.Seats[pos].Ready = true;
            SendRoom(room, new S2C_Notify_Player_Room_Ready { RoomCode = room.Code, RoleID = room.Seats[pos].Role.Id });
            if (room.Round == null && AllReady(room))
            {
                SendRoom(room, new S2C_Notify_Can_Start_Game { RoomCode = room.Code });
            }
        }

        void StartGame(Role r, uint code)
        {
            Room room = Find(code);
            Start_Game_Result result = room == null ? Start_Game_Result.Start_Game_Result_Fail_Room_Not_Exist
                : r.Room != room ? Start_Game_Result.Start_Game_Result_Fail_Role_Error
                : room.Round == null && !AllReady(room) ? Start_Game_Result.Start_Game_Result_Fail_Not_Full : Start_Game_Result.Start_Game_Result_Success;
            Send(r, new S2C_Response_Room_Game_Start { Result = (byte)result });
            if (result == Start_Game_Result.Start_Game_Result_Success && room.Round == null)
            {
                Deal(room);
            }
        }

        void Deal(Room room)
        {
            int n = room.Seats.Length;
            List<byte> deck = Enumerable.Range(0, 54).Select(i => (byte)i).OrderBy(i => rng.Next()).ToList();
            if (HandSize > 0)
            {
                // A short deal still holds the cards the rules turn on.
                byte[] marked = { Heart3, Diamond3, Heart5 };
                deck = marked.Concat(deck.Except(marked)).Take(HandSize * n).OrderBy(i => rng.Next()).ToList();
            }
            Round rd = new Round { Hands = new List<byte>[n], Ranks = Enumerable.Repeat(-1, n).ToArray() };
            for (int i = 0; i < n; i++)
            {
                rd.Hands[i] = new List<byte>();
                room.Seats[i].Ready = false;
            }
            int offset = rng.Next(n);
            for (int i = 0; i < deck.Count; i++)
            {
                rd.Hands[(i + offset) % n].Add(deck[i]);
            }
            room.Round = rd;
            room.Started = true;
            rd.Heart5 = HolderOf(room, Heart5);
            rd.Diamond3 = HolderOf(room, Diamond3);
            rd.Heart3 = HolderOf(room, Heart3);
            SendRoom(room, new S2C_Notify_Room_Game_Start());
            for (int i = 0; i < n; i++)
            {
                SendHand(room, i);
            }
            SendRoom(room, new S2C_Send_Heart5_Diamond3 { RoomCode = room.Code, Heart5RoleID = rd.Heart5, Diamond3RoleID = rd.Diamond3 });
            rd.Turn = Array.FindIndex(rd.Hands, h => h.Contains(Heart5));
            ReraiseTurn(room);
        }

        uint HolderOf(Room room, byte card)
        {
            int pos = Array.FindIndex(room.Round.Hands, h => h.Contains(card));
            return pos < 0 ? 0 : room.Seats[pos].Role.Id;
        }

        void SendHand(Room room, int pos)
        {
            Round rd = room.Round;
            Send(room.Seats[pos].Role, new S2C_Send_Hand_Card
            {
                RoomCode = room.Code,
                RoleID = room.Seats[pos].Role.Id,
                HandCards = new List<byte>(rd.Hands[pos]),
                PlayerRemainCardNum = rd.Hands.Select(h => (byte)h.Count).ToList(),
            });
        }

        void ReraiseTurn(Room room)
        {
            Round rd = room.Round;
            rd.Seq++;
            rd.TurnStart = DateTime.Now;
            SendRoom(room, new S2C_Notify_Player_Reraise { RoleID = room.Seats[rd.Turn].Role.Id });
            ActForPlayer(room);
        }

        void PlayTurn(Room room, bool wind)
        {
            Round rd = room.Round;
            rd.Seq++;
            rd.TurnStart = DateTime.Now;
            rd.Wind = wind;
            SendRoom(room, new S2C_Notify_Play_Card { RoleID = room.Seats[rd.Turn].Role.Id, IsFirstPlay = rd.First, IsWind = wind });
            ActForPlayer(room);
        }

        /// <summary>On an offline player's turn the server acts for it after a second: no threes, pass, or
        /// its lowest card. It does the same a little after a gold room's play time (the client counts
        /// one second more) runs out: the client's own time-out only turns on its auto-play for the
        /// turns after.</summary>
        void ActForPlayer(Room room)
        {
            Round rd = room.Round;
            Role who = room.Seats[rd.Turn].Role;
            int seq = rd.Seq;
            bool offline = who.Conn == null;
            if (!offline && (!rd.Playing || room.Info.IsScore))
            {
                return;
            }
            Later(offline ? 1 : Timing(room).PlayTime + 3, () =>
            {
                if (room.Round != rd || rd.Seq != seq || offline && who.Conn != null)
                {
                    return;
                }
                List<byte> cards = new List<byte>();
                if (!rd.Playing)
                {
                    DoReraise(room, rd.Turn, cards);
                    return;
                }
                if (rd.Last == null)
                {
                    byte n = (byte)room.Seats.Length;
                    cards.Add(rd.First ? Heart5 : rd.Hands[rd.Turn].OrderBy(c => CardRedThree.AllCards[c].GetWeight(n)).ThenBy(c => c).First());
                }
                DoPlay(room, rd.Turn, cards);
            });
        }

        /// <summary>Common checks of a turn request: the room, the seat, the stage and the turn.</summary>
        PlayCard_Result CheckTurn(Role r, uint code, bool playing, out Room room)
        {
            room = Find(code);
            if (room == null)
            {
                return PlayCard_Result.PlayCard_Result_Fail_Room_Not_Exist;
            }
            if (r.Room != room)
            {
                return PlayCard_Result.PlayCard_Result_Fail_Player_Not_In;
            }
            if (room.Round == null || room.Round.Playing != playing)
            {
                return PlayCard_Result.PlayCard_Result_Fail_Game_State_Error;
            }
            return room.Round.Turn == SeatOf(room, r) ? PlayCard_Result.PlayCard_Result_Success : PlayCard_Result.PlayCard_Result_Fail_Turn_Error;
        }

        void Reraise(Role r, C2S_Request_Player_Reraise m)
        {
            Room room;
            PlayCard_Result check = CheckTurn(r, m.RoomCode, false, out room);
            Reraise_Result result = check == PlayCard_Result.PlayCard_Result_Success ? Reraise_Result.Reraise_Result_Success
                : check == PlayCard_Result.PlayCard_Result_Fail_Room_Not_Exist ? Reraise_Result.Reraise_Result_Fail_Room_Not_Exist
                : check == PlayCard_Result.PlayCard_Result_Fail_Turn_Error ? Reraise_Result.Reraise_Result_Fail_Turn_Error : Reraise_Result.Reraise_Result_Fail_Game_State_Error;
            List<byte> cards = m.ReraiseInfo.ReraiseCards;
            if (result == Reraise_Result.Reraise_Result_Success)
            {
                List<byte> hand = room.Round.Hands[room.Round.Turn];
                bool legal = cards.Distinct().Count() == cards.Count && cards.All(c => hand.Contains(c) && CardRedThree.ReraiseCanOut.Contains(c))
                    && (cards.Count == 0 || RedThreeLogic.CanRerasise(hand, cards));
                if (!legal)
                {
                    result = Reraise_Result.Reraise_Result_Fail_Logic;
                }
            }
            Send(r, new S2C_Response_Player_Reraise { RoomCode = m.RoomCode, Result = (uint)result });
            if (result == Reraise_Result.Reraise_Result_Success)
            {
                DoReraise(room, room.Round.Turn, cards);
            }
        }

        void DoReraise(Room room, int pos, List<byte> cards)
        {
            Round rd = room.Round;
            ReraiseInfoWithRoleID info = new ReraiseInfoWithRoleID { RoleID = room.Seats[pos].Role.Id, ReraiseNum = (byte)cards.Count, ReraiseCards = cards };
            rd.Reraises.Add(info);
            SendRoom(room, new S2C_Notify_Other_Reraise { RoomCode = room.Code, ReraiseInfo = info });
            if (rd.Reraises.Count < room.Seats.Length)
            {
                rd.Turn = (pos + 1) % room.Seats.Length;
                ReraiseTurn(room);
                return;
            }
            rd.Playing = true;
            rd.First = true;
            rd.Turn = Array.FindIndex(rd.Hands, h => h.Contains(Heart5));
            PlayTurn(room, false);
        }

        void PlayCard(Role r, C2S_Request_Play_Card m)
        {
            Room room;
            PlayCard_Result result = CheckTurn(r, m.RoomCode, true, out room);
            List<byte> cards = m.PlayCardInfo.PlayCards;
            if (result == PlayCard_Result.PlayCard_Result_Success)
            {
                Round rd = room.Round;
                List<byte> hand = rd.Hands[rd.Turn];
                byte n = (byte)room.Seats.Length;
                bool legal = cards.Distinct().Count() == cards.Count && cards.All(c => hand.Contains(c));
                if (cards.Count == 0)
                {
                    legal = rd.Last != null;
                }
                else if (rd.Last == null)
                {
                    legal = legal && RedThreeLogic.CanPlayCards(cards) && (!rd.First || RedThreeLogic.CanFirstOutCard(hand, cards));
                }
                else
                {
                    legal = legal && RedThreeLogic.CanPlayCards(cards) && RedThreeLogic.CanPlayCardsWithTwo(cards, rd.Last, n);
                }
                if (!legal)
                {
                    result = PlayCard_Result.PlayCard_Result_Fail_Card_Logic;
                }
            }
            Send(r, new S2C_Response_Play_Card { Result = (byte)result });
            if (result == PlayCard_Result.PlayCard_Result_Success)
            {
                DoPlay(room, room.Round.Turn, cards);
            }
        }

        void DoPlay(Room room, int pos, List<byte> cards)
        {
            Round rd = room.Round;
            int n = room.Seats.Length;
            Role who = room.Seats[pos].Role;
            List<byte> hand = rd.Hands[pos];
            PlayCard_Info info = new PlayCard_Info { RoleID = who.Id, PlayCards = cards };
            rd.Trick.Add(info);
            if (cards.Count > 0)
            {
                hand.RemoveAll(c => cards.Contains(c));
                rd.Last = cards;
                rd.LastSeat = pos;
                rd.Passes = 0;
                rd.First = false;
                if (RedThreeLogic.IsBombCards(cards))
                {
                    rd.Bombs++;
                }
            }
            else
            {
                rd.Passes++;
            }
            SendRoom(room, new S2C_Notify_Other_Play_Card { RoomCode = room.Code, PlayCardInfo = info, RemainCardNum = (byte)hand.Count });
            if (cards.Contains(Heart3))
            {
                SendRoom(room, new S2C_Notify_Heart_3_Out { RoleID = who.Id });
            }
            if (cards.Count > 0 && hand.Count == 0)
            {
                rd.Ranks[pos] = rd.Finished++;
                SendRoom(room, new S2C_Notify_Player_Without_Hand_Card { RoomCode = room.Code, RoleID = who.Id, Ranking = (byte)rd.Ranks[pos] });
            }
            if (rd.Finished >= n - 1)
            {
                EndRound(room, -1);
                return;
            }
            bool lastIn = rd.Hands[rd.LastSeat].Count > 0;
            int others = rd.Hands.Count(h => h.Count > 0) - (lastIn ? 1 : 0);
            if (rd.Passes >= others)
            {
                // Everyone else passed: the last player (or the next one, if its hand is empty) leads.
                rd.Last = null;
                rd.Trick.Clear();
                rd.Turn = lastIn ? rd.LastSeat : NextInPlay(rd, rd.LastSeat);
                PlayTurn(room, true);
            }
            else
            {
                rd.Turn = NextInPlay(rd, pos);
                PlayTurn(room, false);
            }
        }

        static int NextInPlay(Round rd, int pos)
        {
            do
            {
                pos = (pos + 1) % rd.Hands.Length;
            }
            while (rd.Hands[pos].Count == 0);
            return pos;
        }

        void Surrender(Role r, uint code)
        {
            Room room;
            // Surrender_Result numbers its codes as PlayCard_Result does.
            Surrender_Result result = (Surrender_Result)CheckTurn(r, code, false, out room);
            if (result == Surrender_Result.Surrender_Result_Success)
            {
                List<byte> hand = room.Round.Hands[room.Round.Turn];
                if (!room.Info.IsScore || !hand.Contains(Heart3) || !hand.Contains(Diamond3))
                {
                    result = Surrender_Result.Surrender_Result_Fail_Card_Logic;
                }
            }
            Send(r, new S2C_Response_Surrender { Result = (byte)result });
            if (result == Surrender_Result.Surrender_Result_Success)
            {
                EndRound(room, room.Round.Turn);
            }
        }

        /// <summary>Ranks the players still holding cards (a surrendering player last), scores the round
        /// zero-sum by ranking, sends the results and, after a score room's last round, the room end.</summary>
        void EndRound(Room room, int loser)
        {
            Round rd = room.Round;
            int n = room.Seats.Length;
            for (int i = 0; i < n; i++)
            {
                int pos = (rd.Turn + i) % n;
                if (rd.Ranks[pos] < 0 && pos != loser)
                {
                    rd.Ranks[pos] = rd.Finished++;
                }
            }
            if (loser >= 0)
            {
                rd.Ranks[loser] = n - 1;
            }
            S2C_Send_Game_Result result = new S2C_Send_Game_Result { Heart3RoleID = rd.Heart3, Diamond3RoleID = rd.Diamond3 };
            for (int i = 0; i < n; i++)
            {
                Seat s = room.Seats[i];
                int score = n - 1 - 2 * rd.Ranks[i];
                int money = room.Info.IsScore ? 0 : score * (int)room.Info.Rate;
                s.Score += score;
                if (!room.Info.IsScore)
                {
                    // As the client counts it: the change, then the rate taken as the table fee.
                    long left = Math.Max(0, (long)s.Role.Money + money);
                    s.Role.Money = left <= room.Info.Rate ? 0 : (uint)(left - room.Info.Rate);
                }
                result.GameResult.Add(new GameRedThree_Result
                {
                    RoleID = s.Role.Id,
                    ScoreChange = score,
                    MoneyChange = money,
                    RemainHandCars = new List<byte>(rd.Hands[i]),
                    Ranking = (byte)rd.Ranks[i],
                });
            }
            room.Round = null;
            SendRoom(room, result);
            foreach (Seat s in room.Seats)
            {
                if (!room.Info.IsScore)
                {
                    Refresh(s.Role, Single_Role_Data_Type.Single_Type_Money);
                }
            }
            if (room.Info.IsScore && room.CurGame >= room.Info.GameNum)
            {
                S2C_Send_Room_End end = new S2C_Send_Room_End { RoomCode = room.Code };
                foreach (Seat s in room.Seats)
                {
                    end.Results.Add(new RoomResult { RoleID = s.Role.Id, ScoreChange = s.Score });
                }
                SendRoom(room, end);
                CloseRoom(room);
                return;
            }
            room.CurGame++;
            for (int i = 0; i < n; i++)
            {
                if (room.Seats[i].Role.Conn == null)
                {
                    SetReady(room, i);
                }
            }
        }

        void ReInGame(Role r, uint code)
        {
            Room room = Find(code);
            bool ok = room != null && r.Room == room;
            Send(r, new S2C_Response_Re_In_Game { Result = (byte)(ok ? Re_In_Game_Result.Re_In_Game_Result_Success : Re_In_Game_Result.Re_In_Game_Result_Fail_Room_Not_Exist) });
            if (!ok || room.Round == null)
            {
                return;
            }
            // The hand goes first: the client deals it before it restores the turn from 4043.
            Round rd = room.Round;
            SendHand(room, SeatOf(room, r));
            GeneralData g = Timing(room);
            uint remain = (uint)Math.Max(0, (rd.Playing ? g.PlayTime : g.ReraiseTime) - (DateTime.Now - rd.TurnStart).TotalSeconds);
            uint turn = room.Seats[rd.Turn].Role.Id;
            S2C_Send_Relogin_Game_Info info = new S2C_Send_Relogin_Game_Info
            {
                RoomState = (byte)Room_State.Room_State_Used,
                GameStatus = (byte)(rd.Playing ? CardGameRedThree_State.CardGameRedThree_State_Play : CardGameRedThree_State.CardGameRedThree_State_Reraise),
                AllReraiseInfo = rd.Reraises,
                ReraiseTurnRoleID = rd.Playing ? 0 : turn,
                ReraiseRemainTime = rd.Playing ? 0 : remain,
                PlayTurnRoleID = rd.Playing ? turn : 0,
                PlayRemainTime = rd.Playing ? remain : 0,
                LastRoundPlayCards = rd.Trick,
                IsFirstPlay = rd.First,
                IsWind = rd.Wind,
                BombNum = rd.Bombs,
            };
            for (int i = 0; i < room.Seats.Length; i++)
            {
                info.GamePlayerInfos.Add(new RedThreeGamePlayerInfo
                {
                    RoleID = room.Seats[i].Role.Id,
                    RemainCardNum = (byte)rd.Hands[i].Count,
                    WinRanking = (byte)Math.Max(0, rd.Ranks[i]),
                });
            }
            Send(r, info);
        }
    }
}
