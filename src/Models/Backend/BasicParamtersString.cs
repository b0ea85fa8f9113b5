/*
 * Pairs an integer Id with a string Value, with no logic.
 */
using System;

namespace ClientCMS.Business.Models.Backend
{
    public class BasicParamtersString
    {
        public Int32 Id { get; set; }
        public string Value { get; set; }
    }
}
