/*
 * Pairs a TimeSpan with a boolean flag that marks AM.
 */
using System;

namespace LANVETEC.Model
{
    public class TimeConvert
    {
        public TimeSpan Time { get; set; }
        public bool IsAm { get; set; }
    }
}
