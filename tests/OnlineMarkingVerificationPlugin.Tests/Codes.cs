namespace OnlineMarkingVerificationPlugin.Tests
{
    /// <summary>Marking codes of the tests' own making.</summary>
    public static class Codes
    {
        private const char Gs = '\x1D';

        /// <summary>Tobacco pack: GTIN, serial, price "ABtA" in base 80 = 10000 kopecks, check part.</summary>
        public const string TobaccoPack = "04606203098187" + "ABCDEFG" + "ABtA" + "abcd";

        /// <summary>Tobacco block with the price 012000 = 12000 kopecks.</summary>
        public static readonly string TobaccoBlock = "0104606203098187" + "21HIJKLMN" + Gs + "8005012000" + Gs + "93abcd";

        /// <summary>Clothes: no price in the code.</summary>
        public static readonly string Clothes = "0104601234567893" + "21QWERTYUIOPASD" + Gs + "91EE06" + Gs + "92abcdefghijklmnopqrstuvwxyzABCDEFGHIJ";
    }
}
