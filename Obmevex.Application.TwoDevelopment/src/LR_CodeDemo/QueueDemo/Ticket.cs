/*
 * Serializable data holder for a ticket: its name, id, a date kept as a plain string, and a code.
 */
using System;

namespace Obmevex.Application.TwoDevelopment.LR_CodeDemo.QueueDemo
{
    [Serializable]
    public class Ticket
    {
        public string name { get; set; }

        public string id { get; set; }

        public string ticketdate { get; set; }

        public string code { get; set; }
    }
}
