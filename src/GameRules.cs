/*
 * Pairs a game type code with its rules text; RootData keeps only the text, keyed by Game_Type,
 * with later entries overwriting earlier ones.
 */
using UnityEngine;

   
    public class GameRules
    {


        [FieldOrder(1)]
        private byte game_type;

        [FieldOrder(2)]
        private string content;

        public byte GameType
        {
            get { return game_type; }
            set { game_type = value; }
        }
        public string Content
        {
            get { return content; }
            set { content = value; }
        }
    }
