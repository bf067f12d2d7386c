/*
 * Recognizes DataMatrix marking codes of several product layouts and splits them into parts. Each
 * parser returns whether the mark fits its layout and, on success, gives the GTIN and serial
 * through out parameters. Most layouts begin with 01, a 14-digit GTIN and 21. CheckMarkPrefix
 * validates that shared head, strips an optional leading group separator (character 29) and cuts
 * the short mark at the first inner separator. The product parsers then check their own length
 * table and the keys at fixed offsets, where each present separator shifts the later offsets by
 * one. IsMark tries several parsers in a fixed order.
 */
using System;
using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// Вспомогательный класс для работы с DataMatrix-кодом.
    /// </summary>
    public class BarcodeDataMatrixHelper
    {
        /// <summary>
        /// Проверяет марку.
        /// </summary>
        /// <param name="mark">Марка.</param>
        /// <param name="gtin">Полученный GTIN.</param>
        /// <param name="serial">Полученный серийный номер.</param>
        /// <param name="shortMark">Полученная короткая версия марки.</param>
        public static bool IsMark(string mark, out string gtin, out string serial, out string shortMark)
        {
            // The || stops at the first parser that returns true, so the out values come from that
            // parser, and price and weight are discarded. IsDataMatrixGSMark accepts any
            // prefix-valid mark of 21 to 256 characters, so it runs last and the fixed layouts are
            // tried first.
            return IsTobaccoBlockMark(mark, out gtin, out serial, out _, out shortMark) ||
                   IsTobaccoMark(mark, out gtin, out serial, out _, out shortMark) ||
                   IsBottledWaterMark(mark, out gtin, out serial, out shortMark) ||
                   IsDairyProductMark(mark, out gtin, out serial, out shortMark) ||
                   IsWeightedDairyProductMark(mark, out gtin, out serial, out _, out shortMark) ||
                   IsDataMatrixGSMark(mark, out gtin, out serial, out shortMark);
        }

        /// <summary>
        /// Проверяет префикс и извлекает из него GTIN и короткую версию марки.
        /// </summary>
        public static bool CheckMarkPrefix(string mark, out string gtin, out string shortMark)
        {
            gtin = null;
            // shortMark starts as the whole mark. It is then trimmed of a leading separator and
            // cut at the first inner one.
            shortMark = mark;

            var currentIndex = 0;
            // Indexing assumes the mark has at least 18 characters, or 19 with a leading
            // separator. The parsers check length before calling, and a shorter mark would throw
            // IndexOutOfRangeException.
            if (mark[0] == 29)
            {
                currentIndex++;
                shortMark = shortMark.Substring(1);
            }

            // The head must read 01, fourteen digits, 21. currentIndex is 0, or 1 when a separator
            // leads the mark.
            if (mark[currentIndex] != '0') return false;
            currentIndex++;
            if (mark[currentIndex] != '1') return false;

            currentIndex++;
            for (int i = currentIndex; i < 14 + currentIndex; i++)
                if (!char.IsDigit(mark[i])) return false;

            if (mark[14 + currentIndex] != '2') return false;
            if (mark[14 + currentIndex + 1] != '1') return false;

            // Example: for 01, 04601234567890, 21, ABC123, a separator, then 93Ab1z, gtin is
            // 04601234567890 and shortMark is 010460123456789021ABC123. With no inner separator,
            // shortMark keeps the whole mark.
            gtin = mark.Substring(currentIndex, 14);
            var groupSeparatorIndex = shortMark.IndexOf((char) 29);
            if (groupSeparatorIndex == -1) return true;
            shortMark = shortMark.Substring(0, groupSeparatorIndex);
            return true;
        }

        /// <summary>
        /// Выполняет проверку марки молочной продукции на корректность для длинного и короткого варианта.
        /// </summary>
        public static bool IsDairyProductMark(string mark, out string gtin, out string serial, out string shortMark)
        {
            gtin = null;
            serial = null;
            shortMark = null;
            if (string.IsNullOrWhiteSpace(mark)) return false;

            // Only separators after position 0 count here, and a leading separator is tracked on
            // its own. Each kind of separator shifts the expected length by one.
            var hasGroupSymbols = mark.Where((markChar, i) => i != 0 && markChar == 29).Any();
            var markStartsWithGroupSymbol = mark[0] == 29;
            // Exact lengths are 30 with no separators, 31 with one kind and 32 with both. Example:
            // 01 + 14-digit GTIN + 21 + 6-character serial + 93 + 4 characters gives 2+14+2+6+2+4
            // = 30.
            if (mark.Length != 32 && hasGroupSymbols && markStartsWithGroupSymbol ||
                mark.Length != 31 && hasGroupSymbols ^ markStartsWithGroupSymbol ||
                mark.Length != 30 && !hasGroupSymbols && !markStartsWithGroupSymbol)
                return false;

            if (!CheckMarkPrefix(mark, out var parsedGtin, out shortMark)) return false;
            // The serial starts right after the head at index 18, or at 19 after a leading
            // separator.
            var currentIndex = 18;
            if (markStartsWithGroupSymbol) currentIndex++;
            var parsedSerial = mark.Substring(currentIndex, 6);
            currentIndex += 6;

            if (hasGroupSymbols)
            {
                if (mark[currentIndex] != 29) return false;
                currentIndex++;
            }

            // Only the 93 key is checked; the four characters after it are not read.
            if (mark[currentIndex] != '9') return false;
            currentIndex++;
            if (mark[currentIndex] != '3') return false;

            gtin = parsedGtin;
            serial = parsedSerial;

            return true;
        }

        /// <summary>
        /// Выполняет проверку марки молочной продукции с указанием веса в формате extended на корректность.
        /// </summary>
        public static bool IsWeightedDairyProductMark(string mark, out string gtin, out string serial, out string weight, out string shortMark)
        {
            gtin = null;
            serial = null;
            weight = null;
            shortMark = null;
            if (string.IsNullOrWhiteSpace(mark)) return false;

            var hasGroupSymbols = mark.Where((markChar, i) => i != 0 && markChar == 29).Any();
            var markStartsWithGroupSymbol = mark[0] == 29;
            // symbolsSize counts the separators the mark lacks: 1 when there is no leading one and
            // 2 when there are no inner ones, since this layout has two inner separator positions.
            var symbolsSize = markStartsWithGroupSymbol ? 0 : 1;
            if (!hasGroupSymbols)
                symbolsSize += 2;

            // With both kinds of separator the mark needs at least 43 characters, and with neither
            // at least 40. One kind alone needs exactly 43 minus symbolsSize: 41 for a leading
            // separator only, 42 for inner ones only. The 40 is the 30-character dairy part plus
            // 3103 and six weight characters.
            if (mark.Length < 43 && hasGroupSymbols && markStartsWithGroupSymbol ||
                mark.Length != 43 - symbolsSize && hasGroupSymbols ^ markStartsWithGroupSymbol ||
                mark.Length < 40 && !hasGroupSymbols && !markStartsWithGroupSymbol)
                return false;

            if (!CheckMarkPrefix(mark, out var parsedGtin, out shortMark)) return false;
            var currentIndex = 18;
            if (markStartsWithGroupSymbol) currentIndex++;
            var parsedSerial = mark.Substring(currentIndex, 6);
            currentIndex += 6;

            if (hasGroupSymbols)
            {
                if (mark[currentIndex] != 29) return false;
                currentIndex++;
            }

            if (mark[currentIndex] != '9') return false;
            currentIndex++;
            if (mark[currentIndex] != '3') return false;

            // Moves past the 3 of the 93 key and the four characters after it.
            currentIndex += 5;
            if (hasGroupSymbols)
            {
                if (mark[currentIndex] != 29) return false;
                currentIndex++;
            }

            if (mark[currentIndex] != '3') return false;
            currentIndex++;
            if (mark[currentIndex] != '1') return false;
            currentIndex++;
            if (mark[currentIndex] != '0') return false;
            currentIndex++;
            if (mark[currentIndex] != '3') return false;
            currentIndex++;
            
            serial = parsedSerial;
            gtin = parsedGtin;
            weight = mark.Substring(currentIndex, 6);
            return true;
        }

        /// <summary>
        /// Выполняет проверку марки бутилированной воды на корректность.
        /// </summary>
        public static bool IsBottledWaterMark(string mark, out string gtin, out string serial, out string shortMark)
        {
            gtin = null;
            serial = null;
            shortMark = null;
            if (string.IsNullOrWhiteSpace(mark)) return false;

            var hasGroupSymbols = mark.Where((markChar, i) => i != 0 && markChar == 29).Any();
            var markStartsWithGroupSymbol = mark[0] == 29;
            // Exact lengths are 37, 38 or 39 for zero, one or two kinds of separator. 18 head
            // characters, a 13-character serial, 93 and four characters make 37.
            if (mark.Length != 39 && hasGroupSymbols && markStartsWithGroupSymbol ||
                mark.Length != 38 && hasGroupSymbols ^ markStartsWithGroupSymbol ||
                mark.Length != 37 && !hasGroupSymbols && !markStartsWithGroupSymbol)
                return false;

            if (!CheckMarkPrefix(mark, out var parsedGtin, out shortMark)) return false;
            var currentIndex = 18;
            if (markStartsWithGroupSymbol) currentIndex++;
            var parsedSerial = mark.Substring(currentIndex, 13);
            currentIndex += 13;

            if (hasGroupSymbols)
            {
                if (mark[currentIndex] != 29) return false;
                currentIndex++;
            }

            if (mark[currentIndex] != '9') return false;
            currentIndex++;
            if (mark[currentIndex] != '3') return false;

            gtin = parsedGtin;
            serial = parsedSerial;

            return true;
        }

        /// <summary>
        /// Выполняет проверку марки табачной продукции на корректность и разбор длинного и короткого варианта
        /// марки на GTIN, серийный номер, цену.
        /// Длинный вариант: 010gtin21serial[29]h2verifK21256price
        /// Короткий вариант: 010gtin21serial8price
        /// </summary>
        public static bool IsTobaccoMark(string mark, out string gtin, out string serial, out string price, out string shortMark)
        {
            serial = null;
            gtin = null;
            price = null;
            shortMark = null;
            if (string.IsNullOrWhiteSpace(mark)) return false;

            // This layout is read without CheckMarkPrefix or application keys. Its length must be
            // exactly 29, or 30 when a separator leads.
            var haveGroupSymbol = mark[0] == 29;
            if (haveGroupSymbol && mark.Length != 30 ||
                !haveGroupSymbol && mark.Length != 29) return false;

            for (var i = 0; i < 14; i++)
            {
                if (i == 0 && haveGroupSymbol) continue;
                if (!char.IsDigit(mark[i])) return false;
            }

            // Fields sit at fixed offsets after the optional separator: GTIN at 0–13, serial at
            // 14–20 and price at 21–24. shortMark is the GTIN plus the serial, and the last four
            // of the 29 characters are not read.
            var currentIndex = haveGroupSymbol ? 1 : 0;
            gtin = mark.Substring(currentIndex, 14);
            serial = mark.Substring(currentIndex + 14, 7);
            shortMark = mark.Substring(currentIndex, 21);
            price = mark.Substring(currentIndex + 21, 4);

            return true;
        }

        /// <summary>
        /// Выполняет проверку марки блока табачной продукции на корректность и разбор длинного и короткого варианта
        /// марки на GTIN, серийный номер, цену.
        /// Длинный вариант: 010gtin21serial[29]h2verifQ085110price[29]r593
        /// Короткий вариант: 010gtin21serial08505price
        /// </summary>
        public static bool IsTobaccoBlockMark(string mark, out string gtin, out string serial, out string price, out string shortMark)
        {
            serial = null;
            gtin = null;
            price = null;
            shortMark = null;
            if (string.IsNullOrWhiteSpace(mark)) return false;
            var hasGroupSymbols = mark.Where((markChar, i) => i != 0 && markChar == 29).Any();
            var markStartsWithGroupSymbol = mark[0] == 29;
            // symbolsSize counts missing separators as in IsWeightedDairyProductMark: 1 for no
            // leading one, 2 for no inner ones.
            var symbolsSize = markStartsWithGroupSymbol ? 0 : 1;
            if (!hasGroupSymbols)
                symbolsSize += 2;

            // Minimum lengths are 41 with no separators (18 head, 7 serial, 8005, 6 price digits,
            // 93 and four characters), 42 with a leading one only, 43 with inner ones only and 44
            // with both.
            if (mark.Length < 44 && hasGroupSymbols && markStartsWithGroupSymbol ||
                mark.Length < 44 - symbolsSize && hasGroupSymbols ^ markStartsWithGroupSymbol ||
                mark.Length < 41 && !hasGroupSymbols && !markStartsWithGroupSymbol)
                return false;

            if (!CheckMarkPrefix(mark, out var parsedGtin, out shortMark)) return false;
            var currentIndex = 18;
            if (markStartsWithGroupSymbol) currentIndex++;
            var parsedSerial = mark.Substring(currentIndex, 7);
            currentIndex += 7;

            if (hasGroupSymbols)
            {
                if (mark[currentIndex] != 29) return false;
                currentIndex++;
            }

            if (mark[currentIndex] != '8') return false;
            currentIndex++;
            if (mark[currentIndex] != '0') return false;
            currentIndex++;
            if (mark[currentIndex] != '0') return false;
            currentIndex++;
            if (mark[currentIndex] != '5') return false;

            var parsedPrice = mark.Substring(currentIndex + 1, 6);
            if (!parsedPrice.All(char.IsDigit)) return false;

            // currentIndex points at the 5 of 8005, so adding 7 moves past that digit and the six
            // price digits. Example without separators: the 8 is at 25 and the 5 at 28, the price
            // runs from 29 to 34, and the next field starts at 35.
            currentIndex = currentIndex + 6 + 1;
            if (hasGroupSymbols)
            {
                if (mark[currentIndex] != 29) return false;
                currentIndex++;
            }

            // The layout ends with the 93 key, and nothing after it is checked.
            if (mark[currentIndex] != '9') return false;
            currentIndex++;
            if (mark[currentIndex] != '3') return false;

            serial = parsedSerial;
            gtin = parsedGtin;
            price = parsedPrice;
            return true;
        }

        /// <summary>
        /// Выполняет проверку марки обувной продукции на корректность и разбор длинного и короткого варианта
        /// марки на GTIN, серийный номер.
        /// </summary>
        public static bool IsDataMatrixGSMark(string mark, out string gtin, out string serial, out string shortMark)
        {
            // Unlike the other parsers, this one also counts a separator at position 0. The mark
            // must not be null, because Any throws ArgumentNullException on null.
            var hasGroupSymbols = mark.Any(c => c == 29);

            serial = null;
            gtin = null;
            shortMark = null;

            if (mark.Length < 21 || mark.Length > 256)
                return false;

            if (!CheckMarkPrefix(mark, out var gtinFromCheckPrefix, out shortMark))
                return false;

            // With no separator anywhere, only the GTIN is returned and serial stays null.
            // Example: 0104601234567890 followed by 21ABC gives gtin 04601234567890 and no serial.
            if (!hasGroupSymbols)
            {
                gtin = gtinFromCheckPrefix;
                return true;
            }

            var indexOfSerialStart = 0;
            indexOfSerialStart += "01".Length; // key
            indexOfSerialStart += 14; // gtin
            indexOfSerialStart += "21".Length; // key
            if (mark[0] == 29) indexOfSerialStart++; // group separator

            // The search for the closing separator begins two characters into the serial. Without
            // a closing separator, the serial runs to the end of the mark. Example: 01, GTIN, 21,
            // SER123, separator, 93… gives serial SER123 from indices 18 to 23.
            var indexOfSerialGroupSeparator = mark.IndexOf((char)29, indexOfSerialStart + "21".Length);
            if (indexOfSerialGroupSeparator < 0)
                serial = mark.Substring(indexOfSerialStart);
            else
                serial = mark.Substring(indexOfSerialStart, indexOfSerialGroupSeparator - indexOfSerialStart);

            gtin = gtinFromCheckPrefix;
            return true;
        }

        /// <summary>
        /// Выполняет проверку марки пива на корректность.
        /// </summary>
        public static bool IsBeerMark(string mark, out string gtin, out string serial, out string shortMark)
        {
            gtin = null;
            serial = null;
            shortMark = null;
            if (string.IsNullOrWhiteSpace(mark)) return false;

            var hasGroupSymbols = mark.Where((markChar, i) => i != 0 && markChar == 29).Any();
            var markStartsWithGroupSymbol = mark[0] == 29;
            // Exact lengths are 31, 32 or 33 for zero, one or two kinds of separator. 18 head
            // characters, a 7-character serial, 93 and four characters make 31.
            if (mark.Length != 33 && hasGroupSymbols && markStartsWithGroupSymbol ||
                mark.Length != 32 && hasGroupSymbols ^ markStartsWithGroupSymbol ||
                mark.Length != 31 && !hasGroupSymbols && !markStartsWithGroupSymbol)
                return false;

            if (!CheckMarkPrefix(mark, out var parsedGtin, out shortMark)) return false;
            var currentIndex = 18;
            if (markStartsWithGroupSymbol) currentIndex++;
            var parsedSerial = mark.Substring(currentIndex, 7);
            currentIndex += 7;

            if (hasGroupSymbols)
            {
                if (mark[currentIndex] != 29) return false;
                currentIndex++;
            }

            if (mark[currentIndex] != '9') return false;
            currentIndex++;
            if (mark[currentIndex] != '3') return false;

            gtin = parsedGtin;
            serial = parsedSerial;

            return true;
        }

        /// <summary>
        /// Выполняет проверку марки икры на корректность для длинного и короткого варианта.
        /// </summary>
        public static bool IsCaviarMark(string mark, out string gtin, out string serial, out string countryCode, out string shortMark)
        {
            gtin = null;
            serial = null;
            countryCode = null;
            shortMark = null;

            if (string.IsNullOrWhiteSpace(mark)) return false;

            // Only inner separators are counted, and the size tests subtract them, so a leading
            // separator alone adds 1 to the expected length.
            var groupChars = mark.Skip(1).Count(c => c == 29);
            var markStartsWithGroupSymbol = mark[0] == 29;
            // The long form is 76 characters without separators: 18 head, a 1-character country
            // code, a 5-character serial, 91 plus four characters, then 92 and 44 more. It is 77
            // with a leading separator.
            var offlineLongSize = mark.Length - groupChars == 76 && !markStartsWithGroupSymbol ||
                                  mark.Length - groupChars == 77 && markStartsWithGroupSymbol;
            // The short form is 30 characters, or 31 with a leading separator: 18 head, country
            // code, serial, 93 and four characters.
            var offlineShortSize = mark.Length - groupChars == 30 && !markStartsWithGroupSymbol ||
                                    mark.Length - groupChars == 31 && markStartsWithGroupSymbol;
            if (!offlineShortSize && !offlineLongSize) return false;

            if (!CheckMarkPrefix(mark, out var parsedGtin, out shortMark)) return false;
            
            var currentIndex = 18;
            if (markStartsWithGroupSymbol) currentIndex++;
            var parsedCountryCode = mark.Substring(currentIndex, 1);
            currentIndex++;
            var parsedSerial = mark.Substring(currentIndex, 5);

            currentIndex += 5;
            // When any inner separator exists, one is required at each field boundary.
            if (groupChars > 0)
            {
                if (mark[currentIndex] != 29) return false;
                currentIndex++;
            }

            if (mark[currentIndex] != '9') return false;
            currentIndex++;

            // The key after the serial must be 93 for the short form and 91 for the long one. The
            // two sizes never hold together, so exactly one test applies.
            if (mark[currentIndex] != '3' && offlineShortSize ||
                mark[currentIndex] != '1' && offlineLongSize)
                return false;

            currentIndex++;
            // The long form skips the four characters after 91 and requires the 92 key; its 44
            // trailing characters are not read.
            if (offlineLongSize)
            {
                currentIndex += 4;
                if (groupChars > 0)
                {
                    if (mark[currentIndex] != 29) return false;
                    currentIndex++;
                }

                if (mark[currentIndex] != '9') return false;
                currentIndex++;
                if (mark[currentIndex] != '2') return false;
            }

            gtin = parsedGtin;
            countryCode = parsedCountryCode;
            serial = parsedSerial;

            return true;
        }
    }
}
