/*
 * Reads a string as a base-80 number: each character's position in the table is a digit, with the
 * first character most significant. For example, "BA" gives 1·80 + 0 = 80, and any character
 * outside the table counts as −1.
 */
using System;
using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
    public static class SmpDecodingHelper
    {
        private const int DecodeBase = 80;
        private static readonly char[] DecodingCharArray = 
            "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789!\"%&'*+-./_,:;=<>?".ToCharArray();

        public static int Decode(char symbol)
        {
            return Array.IndexOf(DecodingCharArray, symbol);
        }

        public static int Decode(string smp)
        {
            return smp.Select(Decode)
                .Reverse()
                .Select((symbolDecode, i) => Math.Pow(DecodeBase, i) * symbolDecode)
                .Select(symbolResult => (int) symbolResult)
                .Sum();
        }
    }
}
