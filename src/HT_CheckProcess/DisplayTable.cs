/*
 * Holds three display strings, Cust, Order and Packed. Each starts as an empty string and is
 * stored exactly as set, so a value set to null reads back as null.
 */
using System;

namespace HT_CheckProcess
{
    public class DisplayTable
    {
        private string _Cust = String.Empty;
        private string _Order = String.Empty;
        private string _Packed = String.Empty;

        public string Cust
        {
            get { return _Cust; }
            set { _Cust = value; }
        }

        public string Order
        {
            get { return _Order; }
            set { _Order = value; }
        }

        public string Packed
        {
            get { return _Packed; }
            set { _Packed = value; }
        }

    }
}
