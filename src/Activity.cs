/*
 * Plain record of one activity entry: a type code, a gift type and count, and a description text.
 * RootData indexes these by ActivityType, so two entries with the same type code leave only the
 * later one.
 */
using UnityEngine;

    public class Activity
    {


        [FieldOrder(1)]
        private uint activity_type;

        [FieldOrder(2)]
        private uint gift_type;

        [FieldOrder(3)]
        private uint gift_num;

        [FieldOrder(4)]
        private string activity_description;

        public uint ActivityType
        {
            get { return activity_type; }
            set { activity_type = value; }
        }

        public uint GiftType
        {
            get { return gift_type; }
            set { gift_type = value; }
        }

        public uint GiftNum
        {
            get { return gift_num; }
            set { gift_num = value; }
        }

        public string ActivityDescription
        {
            get { return activity_description; }
            set { activity_description = value; }
        }
    }
