/*
 * Store product entry read from the data file: platform, product id, type, count, cost and icon
 * name. RootData groups entries into lists by Platform, keeping file order within each list.
 */
using UnityEngine;

    public class Payment
    {


        /// <summary>
        /// Key for PaymentDic; entries are grouped by exact, case-sensitive string match, so
        /// differently cased platform names make separate lists.
        /// </summary>
        [FieldOrder(1)]
        private string platform;

        [FieldOrder(2)]
        private string product_id;

        [FieldOrder(3)]
        private uint product_type;

        [FieldOrder(4)]
        private uint product_num;

        [FieldOrder(5)]
        private uint product_cost;

        [FieldOrder(6)]
        private string product_icon;


        public string Platform
        {
            get {return platform;}
            set {platform = value;}
        }
        public string ProductId
        {
            get { return product_id; }
            set { product_id = value; }
        }
        public uint ProductType
        {
            get { return product_type; }
            set { product_type = value; }
        }
        public uint ProductNum
        {
            get { return product_num; }
            set { product_num = value; }
        }
        public uint ProductCost
        {
            get { return product_cost; }
            set { product_cost = value; }
        }
        public string ProductIcon
        {
            get { return product_icon; }
            set { product_icon = value; }
        }
       
    }
