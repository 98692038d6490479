/*
 * Serializable data holder pairing a buyer's name with an id string.
 */
using System;

namespace Obmevex.Application.TwoDevelopment.LR_CodeDemo.QueueDemo
{
    [Serializable]
    public class Buyer
    {
        public string name { get; set; }

        public string id { get; set; }
    }
}
