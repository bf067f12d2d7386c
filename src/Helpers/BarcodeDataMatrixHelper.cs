/*
 * Recognises marking codes by fixed character layouts and pulls out the GTIN, the serial and, for
 * some kinds, a price, weight or country code, plus a short form of the code. Each kind's check
 * first notes whether the code starts with BarcodeConsts.SeparatorMark (the prefix) and whether
 * that character occurs later (inner separators). It then accepts only the lengths that fit that
 * combination, calls CheckMarkPrefix for the leading '01' + GTIN + '21' block, and walks an offset
 * through the serial and the application-identifier digits that follow. IsMark tries the checks in
 * a fixed order and stops at the first match; IsBeerMark and IsCaviarMark are not part of that
 * chain.
 */
using System;
using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    public class BarcodeDataMatrixHelper
    {
        /// <summary>
        /// Определяем, является ли штрихкод кодом маркировки
        /// </summary>
        /// <param name="mark">штрихкод</param>
        /// <param name="gtin">gtin</param>
        /// <param name="serial">серийный номер</param>
        /// <param name="shortMark">краткая версия штрихкода</param>
        public static bool IsMark(string mark, out string gtin, out string serial, out string shortMark)
        {
            // Receives the price from the overloads that produce one; IsMark does not return it.
            string price;
            // Order matters: the first check that returns true supplies gtin, serial and
            // shortMark, and the later checks are not run. Each check resets its outputs to null
            // before testing. When all of them fail, shortMark may still hold what the last
            // check's CheckMarkPrefix call put there.
            return IsTobaccoBlockMark(mark, out gtin, out serial, out price, out shortMark)
                   || IsTobaccoMark(mark, out gtin, out serial, out price, out shortMark)
                   || IsBottledWaterMark(mark, out gtin, out serial, out shortMark)
                   || IsDairyProductMark(mark, out gtin, out serial, out shortMark)
                   || IsWeightedDairyProductMark(mark, out gtin, out serial, out price, out shortMark)
                   || IsDataMatrixGSMark(mark, out gtin, out serial, out shortMark);
        }

        /// <summary>
        /// Проверка штрих-кода продукции легкой промышленности и иной на префикс и опциональный FNC1  
        /// </summary>
        public static bool CheckMarkPrefix(string mark, out string gtin, out string shortMark)
        {
            // There is no null or length check here, and an index past the end throws, so every
            // caller in this class checks the length before calling.
            gtin = null;
            // shortMark starts as the whole mark. On success it becomes the code without the
            // leading prefix, cut at the first inner separator.
            shortMark = mark;
            var offset = 0;
            // A separator at index 0 is an optional prefix. offset then shifts every later index
            // by one.
            if (mark[0] == BarcodeConsts.SeparatorMark)
            {
                ++offset;//конец идентификационного префикса
                shortMark = shortMark.Substring(1);               
            }

            if (mark[offset] != '0')
            {
                return false;
            }
            offset++;
            if (mark[offset] != '1')
            {
                return false;
            }

            offset++;
            // The LengthOfGtinMark characters right after '01' must all be digits; they become
            // gtin.
            for (int i = offset; i < BarcodeConsts.LengthOfGtinMark + offset; ++i)
            {
                if (!Char.IsDigit(mark[i]))
                {
                    return false;
                }
            }

            // '21' must follow the GTIN directly. Its two characters are checked but not copied
            // anywhere.
            if (mark[BarcodeConsts.LengthOfGtinMark + offset] != '2')
            {
                return false;
            }

            if (mark[BarcodeConsts.LengthOfGtinMark + offset + 1] != '1')
            {
                return false;
            }

            gtin = mark.Substring(offset, BarcodeConsts.LengthOfGtinMark);

            // shortMark has already lost the prefix, so IndexOf finds the first inner separator.
            // For example, prefix + '01…21serial' + separator + '93…' yields '01…21serial'.
            var gsIndex = shortMark.IndexOf(BarcodeConsts.SeparatorMark);
            if (gsIndex != -1)
                shortMark = shortMark.Substring(0, gsIndex);

            return true;
        }

        /// <summary>
        /// Является ли штрихкод двумерным штрихкодом молочной продукции
        /// </summary>
        /// <param name="mark">штрихкод</param>
        /// <param name="gtin">gtin</param>
        /// <param name="serial">серийный номер</param>
        /// <param name="shortMark">краткая версия штрихкода</param>
        public static bool IsDairyProductMark(string mark, out string gtin, out string serial, out string shortMark)
        {
            gtin = null;
            serial = null;
            shortMark = null;

            if (string.IsNullOrWhiteSpace(mark)) return false;

            // True when the separator appears anywhere after index 0. Index 0 is excluded because
            // a separator there is the prefix, which hasPrefix covers.
            var hasGs = mark.Where((markChar, i) => i != 0 && markChar == BarcodeConsts.SeparatorMark).Any();
            var hasPrefix = mark[0] == BarcodeConsts.SeparatorMark; 

            //В доке нет гарантии, что будет разделитель, поэтому расчитываем на то, что максимальных или минимальный сценарй
            if ((mark.Length == BarcodeConsts.DairyProductMarkLength && hasGs && hasPrefix)//все присутсвует
                || (mark.Length == 31 && (hasGs ^ hasPrefix))//отсутствует что то
                || (mark.Length == 30 && !hasGs && !hasPrefix))//нет ни того нни другого
            {
                string prefixGtin;
                if (CheckMarkPrefix(mark, out prefixGtin, out shortMark))
                {
                    // 18 is where the serial starts when there is no prefix: just past '01', the
                    // GTIN and '21'.
                    var offset = 18;//с учетом FNC1

                    if (hasPrefix)
                        ++offset;

                    // The serial is taken at a fixed length and is not checked for digits.
                    var realSerial = mark.Substring(offset, BarcodeConsts.LengthOfSerialDairyProduct);
                    
                    offset += BarcodeConsts.LengthOfSerialDairyProduct;

                    // When inner separators are present, one must directly follow the serial.
                    // Without them, the next AI follows the serial immediately.
                    if (hasGs)
                    {
                        if (mark[offset] != BarcodeConsts.SeparatorMark)
                        {
                            return false;
                        }
                        offset++;
                    }
                    //Проверка разделителя AI
                    if (mark[offset] != '9')
                    {
                        return false;
                    }
                    offset++;
                    if (mark[offset] != '3')
                    {
                        return false;
                    }

                    // Outputs are assigned only after every check passes. A false return therefore
                    // leaves gtin and serial null, though CheckMarkPrefix may already have set
                    // shortMark.
                    gtin = prefixGtin;
                    serial = realSerial;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Является ли штрихкод EAN-128 штрихкодом весовой молочной продукции
        /// </summary>
        /// <param name="mark">штрихкод</param>
        /// <param name="gtin">gtin</param>
        /// <param name="serial">серийный номер</param>
        /// <param name="weight">вес</param>
        /// <param name="shortMark">краткая версия штрихкода</param>
        public static bool IsWeightedDairyProductMark(string mark, out string gtin, out string serial, out string weight, out string shortMark)
        {
            gtin = null;
            serial = null;
            weight = null;
            shortMark = null;

            if (string.IsNullOrWhiteSpace(mark)) return false;

            var hasGs = mark.Where((markChar, i) => i != 0 && markChar == BarcodeConsts.SeparatorMark).Any();
            var hasPrefix = mark[0] == BarcodeConsts.SeparatorMark;

            // missingChars counts the characters absent from the full layout: 1 for no prefix and
            // 2 for no inner separators, since the full layout has two. For example, a prefix with
            // no inner separators gives 2, so the length must be exactly
            // WeightedDairyProductMarkLength - 2.
            var missingChars = !hasPrefix ? 1 : 0;
            if (!hasGs)
                missingChars += 2;

            //В доке нет гарантии, что будет разделитель, поэтому расчитываем на то, что максимальных или минимальный сценарй
            if ((mark.Length >= BarcodeConsts.WeightedDairyProductMarkLength && hasGs && hasPrefix)//все присутсвует
                || (mark.Length == BarcodeConsts.WeightedDairyProductMarkLength - missingChars && (hasGs ^ hasPrefix))//отсутствует что то
                || (mark.Length >= 40 && !hasGs && !hasPrefix))//нет ни того нни другого
            {
                string prefixGtin;
                if (CheckMarkPrefix(mark, out prefixGtin, out shortMark))
                {
                    var offset = 18;//с учетом FNC1
                    
                    if (hasPrefix)
                        ++offset;

                    var realSerial = mark.Substring(offset, BarcodeConsts.LengthOfSerialWeightedDairyProduct);
                    
                    offset += BarcodeConsts.LengthOfSerialWeightedDairyProduct;

                    if (hasGs)
                    {
                        if (mark[offset] != BarcodeConsts.SeparatorMark)
                        {
                            return false;
                        }
                        offset++;
                    }
                    
                    //Проверка разделителя AI
                    if (mark[offset] != '9')
                    {
                        return false;
                    }
                    offset++;
                    if (mark[offset] != '3')
                    {
                        return false;
                    }
                    // offset is on the '3' of '93'. Adding 5 steps past it and past the four
                    // characters that follow, which are not checked.
                    offset += 5; //5 AI+4

                    if (hasGs)
                    {
                        if (mark[offset] != BarcodeConsts.SeparatorMark )
                        {
                            return false;
                        }
                        offset++;
                    }

                    // '3103' must come next. The weight is the LengthOfWeightDairyProduct
                    // characters right after it and is not checked for digits.
                    if (mark[offset] != '3')
                    {
                        return false;
                    }
                    offset++;
                    if (mark[offset] != '1')
                    {
                        return false;
                    }
                    offset++;
                    if (mark[offset] != '0')
                    {
                        return false;
                    }
                    offset++;
                    if (mark[offset] != '3')
                    {
                        return false;
                    }
                    offset++;
                    
                    serial = realSerial;
                    gtin = prefixGtin;
                    weight = mark.Substring(offset, BarcodeConsts.LengthOfWeightDairyProduct);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Является ли штрихкод двумерным штрихкодом бутилированной воды 
        /// </summary>
        /// <param name="mark">штрихкод</param>
        /// <param name="gtin">gtin</param>
        /// <param name="serial">серийный номер</param>
        /// <param name="shortMark">краткая версия штрихкода</param>
        public static bool IsBottledWaterMark(string mark, out string gtin, out string serial, out string shortMark)
        {
            gtin = null;
            serial = null;
            shortMark = null;

            if (string.IsNullOrWhiteSpace(mark)) return false;

            var hasGs = mark.Where((markChar, i) => i != 0 && markChar == BarcodeConsts.SeparatorMark).Any();
            var hasPrefix = mark[0] == BarcodeConsts.SeparatorMark;

            //В доке нет гарантии, что будет разделитель, поэтому расчитываем на то, что максимальных или минимальный сценарй
            if ((mark.Length == BarcodeConsts.BottledWaterMarkLength && hasGs && hasPrefix)//все присутсвует
                || (mark.Length == 38 && (hasGs ^ hasPrefix))//отсутствует что то
                || (mark.Length == 37 && !hasGs && !hasPrefix))//нет ни того нни другого
            {

                string prefixGtin;
                if (CheckMarkPrefix(mark, out prefixGtin, out shortMark))
                {
                    //AI 91 и 92 не проверяем
                    var offset = 18;//с учетом FNC1

                    if (hasPrefix)
                        ++offset;

                    // After this serial, only the optional separator and '93' are checked; the
                    // rest of the code is ignored.
                    var realSerial = mark.Substring(offset, BarcodeConsts.LengthOfSerialBottledWater);
                    
                    offset += BarcodeConsts.LengthOfSerialBottledWater;

                    if (hasGs)
                    {
                        if (mark[offset] != BarcodeConsts.SeparatorMark)
                        {
                            return false;
                        }
                        offset++;
                    }
                    //Проверка разделителя ключа 93
                    if (mark[offset] != '9')
                    {
                        return false;
                    }
                    offset++;
                    if (mark[offset] != '3')
                    {
                        return false;
                    }

                    gtin = prefixGtin;
                    serial = realSerial;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Является ли штрихкод кодом табачной продукции
        /// </summary>
        /// <param name="mark">штрихкод</param>
        /// <param name="gtin">gtin</param>
        /// <param name="serial">серийный номер</param>
        /// <param name="price">цена</param>
        /// <param name="shortMark">краткая версия штрихкода</param>
        public static bool IsTobaccoMark(string mark, out string gtin, out string serial, out string price, out string shortMark)
        {
            serial = null;
            gtin = null;
            price = null;
            shortMark = null;

            if (string.IsNullOrWhiteSpace(mark)) return false;
            // This layout has no inner separators and no '01' AI. The GTIN starts at index 0, or
            // at index 1 after a prefix.
            var hasPrefix = mark[0] == BarcodeConsts.SeparatorMark;
            // && binds tighter than ||, so the length must be TobaccoMarkLength with a prefix and
            // 29 without.
            if (hasPrefix && mark.Length != BarcodeConsts.TobaccoMarkLength
                || !hasPrefix && mark.Length != 29)
            {
                return false;
            }
            // The digit check skips index 0 when that index holds the prefix.
            for (int i = 0; i < BarcodeConsts.LengthOfGtinMark; ++i)
            {
                if (!(i == 0 && hasPrefix) && !Char.IsDigit(mark[i]))
                {
                    return false;
                }
            }
            var offset = hasPrefix ? 1 : 0;
            gtin = mark.Substring(offset, BarcodeConsts.LengthOfGtinMark);
            serial = mark.Substring(offset + BarcodeConsts.LengthOfGtinMark, BarcodeConsts.LengthOfSerialTobaccoMark);
            // shortMark is the 21 characters from the GTIN start, whatever follows them.
            shortMark = mark.Substring(offset, 21);
            // The price is read at a fixed position relative to the GTIN start and is not checked
            // for digits.
            price = mark.Substring(offset + BarcodeConsts.PositionOfPriceTobaccoMark, BarcodeConsts.LengthOfPriceTobaccoMark);
            return true;
        }
        /// <summary>
        /// Является ли штрихкод блочным кодом табачной продукции
        /// </summary>
        /// <param name="mark">штрихкод</param>
        /// <param name="gtin">gtin</param>
        /// <param name="serial">серийный номер</param>
        /// <param name="price">цена</param>
        /// <param name="shortMark">краткая версия штрихкода</param>
        public static bool IsTobaccoBlockMark(string mark, out string gtin, out string serial, out string price, out string shortMark)
        {
            serial = null;
            gtin = null;
            price = null;
            shortMark = null;

            if (string.IsNullOrWhiteSpace(mark)) return false;
            var hasGs = mark.Where((markChar, i) => i != 0 && markChar == BarcodeConsts.SeparatorMark).Any();
            var hasPrefix = mark[0] == BarcodeConsts.SeparatorMark;

            // Counted as in IsWeightedDairyProductMark: 1 for a missing prefix and 2 for missing
            // inner separators.
            var missingChars = !hasPrefix ? 1 : 0;
            if (!hasGs)
                missingChars += 2;

            //В доке нет гарантии, что будет разделитель, поэтому расчитываем на то, что максимальных или минимальный сценарй
            if ((mark.Length >= BarcodeConsts.TobaccoBlockMarkLength && hasGs && hasPrefix)//все присутсвует, возможность доп. данных
                || (mark.Length >= BarcodeConsts.TobaccoBlockMarkLength - missingChars && (hasGs ^ hasPrefix))//отсутствует что то, возможность доп. данных
                || (mark.Length >= 41 && !hasGs && !hasPrefix))//нет ни того нни другого
            {
                string prefixGtin;
                if (!CheckMarkPrefix(mark, out prefixGtin, out shortMark))
                    return false;

                //Проверка состава GSIN
                var offset = 18;//с учетом FNC1

                if (hasPrefix)
                    ++offset;

                // Uses the same serial length as IsTobaccoMark.
                var realSerial = mark.Substring(offset, BarcodeConsts.LengthOfSerialTobaccoMark);
                offset += BarcodeConsts.LengthOfSerialTobaccoMark;

                if (hasGs)
                {
                    if (mark[offset] != BarcodeConsts.SeparatorMark)
                    {
                        return false;
                    }
                    offset++;
                }

                //Проверка разделителя AI
                if (mark[offset] != '8')
                {
                    return false;
                }
                offset++;
                if (mark[offset] != '0')
                {
                    return false;
                }
                offset++;
                if (mark[offset] != '0')
                {
                    return false;
                }
                offset++;
                if (mark[offset] != '5')
                {
                    return false;
                }

                // offset is on the '5' of '8005', so the price starts at offset + 1.
                var realPrice = mark.Substring(offset + 1, BarcodeConsts.LengthOfPriceTobaccoBlockMark);

                //цена ввиде 6-ти цифр
                if (!realPrice.All(Char.IsDigit))
                {
                    return false;
                }
                // Moves offset past the '5' and the price, onto the optional separator before
                // '93'.
                offset += BarcodeConsts.LengthOfPriceTobaccoBlockMark + 1;


                if (hasGs)
                {
                    if (mark[offset] != BarcodeConsts.SeparatorMark)
                    {
                        return false;
                    }
                    offset++;
                }

                //Проверка разделителя AI
                if (mark[offset] != '9')
                {
                    return false;
                }
                offset++;
                if (mark[offset] != '3')
                {
                    return false;
                }

                serial = realSerial;
                gtin = prefixGtin;
                price = realPrice;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Является ли штрихкод кодом DataMatrix GS
        /// </summary>
        /// <param name="mark">штрихкод</param>
        /// <param name="gtin">gtin</param>
        /// <param name="serial">серийный номер</param>
        /// <param name="shortMark">краткая версия штрихкода</param>
        public static bool IsDataMatrixGSMark(string mark, out string gtin, out string serial, out string shortMark)
        {
            // A GS at index 0 is the prefix, not a separator.
            var hasGs = mark.Skip(1).Any(c => c == BarcodeConsts.SeparatorMark);

            serial = null;
            gtin = null;
            shortMark = null;

            // Only the overall length range is checked here, so in IsMark this check accepts what
            // the more specific layouts before it rejected.
            if (mark.Length < BarcodeConsts.MinLengthOfMark || mark.Length > BarcodeConsts.MaxMarkLength)
            {
                return false;
            }

            string prefixGtin;
            if (!CheckMarkPrefix(mark, out prefixGtin, out shortMark))
            {
                return false;
            }

            if (!hasGs)
            {
                //Штрихкод в виде DM содержит только gtin
                gtin = prefixGtin;
                return true;
            }

            // offset skips the GTIN AI code, the GTIN and the serial AI code, landing on the first
            // serial character.
            var offset = BarcodeConsts.CodeOfGtinMark.Length + BarcodeConsts.LengthOfGtinMark + BarcodeConsts.CodeOfSerialTobaccoMark.Length;

            if (mark[0] == BarcodeConsts.SeparatorMark)
            {
                offset++;
            }

            // The search for the closing separator starts CodeOfSerialTobaccoMark.Length
            // characters past the serial start, so the serial is never shorter than that.
            var gsIndex = mark.IndexOf(BarcodeConsts.SeparatorMark, offset + BarcodeConsts.CodeOfSerialTobaccoMark.Length);
            var serialLength = gsIndex - offset;

            serial = mark.Substring(offset, serialLength);
            gtin = prefixGtin;
            return true;
        }

        /// <summary>
        /// Является ли штрихкод EAN-128 штрихкодом пива
        /// </summary>
        /// <param name="mark">штрихкод</param>
        /// <param name="gtin">gtin</param>
        /// <param name="serial">серийный номер</param>
        /// <param name="shortMark">краткая версия штрихкода</param>
        public static bool IsBeerMark(string mark, out string gtin, out string serial, out string shortMark)
        {
            gtin = null;
            serial = null;
            shortMark = null;

            if (string.IsNullOrWhiteSpace(mark)) return false;

            var hasGs = mark.Where((markChar, i) => i != 0 && markChar == BarcodeConsts.SeparatorMark).Any();
            var hasPrefix = mark[0] == BarcodeConsts.SeparatorMark;

            //В доке нет гарантии, что будет разделитель, поэтому расчитываем на то, что максимальных или минимальный сценарй
            if (mark.Length == BarcodeConsts.BeerMarkLength && hasGs && hasPrefix //штрихкод с разделителями, возможные данные
                || mark.Length == 32 && (hasGs ^ hasPrefix) //отсутствует что-то, возможные данные
                || mark.Length == 31 && !hasGs && !hasPrefix)//штрихкод без разделителей
            {
                string prefixGtin;
                if (!CheckMarkPrefix(mark, out prefixGtin, out shortMark))
                {
                    return false;
                }

                var offset = 18;//с учетом FNC1

                if (hasPrefix)
                    ++offset;

                var realSerial = mark.Substring(offset, BarcodeConsts.LengthOfSerialBeer);
                offset += BarcodeConsts.LengthOfSerialBeer;


                if (hasGs)
                {
                    if (mark[offset] != BarcodeConsts.SeparatorMark)
                    {
                        return false;
                    }
                    offset++;
                }

                //Проверка разделителя AI
                if (mark[offset] != '9')
                {
                    return false;
                }
                offset++;
                if (mark[offset] != '3')
                {
                    return false;
                }

                gtin = prefixGtin;
                serial = realSerial;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Является ли штрихкод кодом маркировки икры
        /// </summary>
        /// <param name="mark">штрихкод</param>
        /// <param name="gtin">gtin</param>
        /// <param name="serial">серийный номер</param>
        /// <param name="countryCode">код страны</param>
        /// <param name="shortMark">краткая версия штрихкода</param>
        public static bool IsCaviarMark(string mark, out string gtin, out string serial, out string countryCode, out string shortMark)
        {
            gtin = null;
            serial = null;
            countryCode = null;
            shortMark = null;

            if (string.IsNullOrWhiteSpace(mark)) return false;

            // gsCount counts the inner separators. Subtracting it from the length makes the length
            // checks independent of how many separators are present.
            var gsCount = mark.Skip(1).Count((c) => c == BarcodeConsts.SeparatorMark);

            var hasGsFirst = mark[0] == BarcodeConsts.SeparatorMark;

            //В доке нет гарантии, что будет разделитель, поэтому расчитываем на то, что максимальных или минимальный сценарй
            bool isCodeMarking = (mark.Length - gsCount == BarcodeConsts.CaviarLongMarkLength && !hasGsFirst)//штрихкод кодом маркировки
                               || (mark.Length - gsCount == 77 && hasGsFirst);//штрихкод кодом маркировки c префиксом

            bool isOffline = (mark.Length - gsCount == BarcodeConsts.CaviarShortMarkLength && !hasGsFirst)
                             || (mark.Length - gsCount == 31 && hasGsFirst);

            if (!isOffline && !isCodeMarking) return false;


            string prefixGtin;

            if (CheckMarkPrefix(mark, out prefixGtin, out shortMark))
            {
                var offset = 18;//с учетом FNC1

                if (hasGsFirst)
                    ++offset;//префикс

                // The country code is read right after '21', before the serial.
                var code = mark.Substring(offset, BarcodeConsts.LengthOfCountryCodeCaviar);

                // offset advances by one character only, and the serial of LengthOfSerialCaviar
                // characters is taken from there.
                offset++;
                var realSerial = mark.Substring(offset, BarcodeConsts.LengthOfSerialCaviar);

                offset += BarcodeConsts.LengthOfSerialCaviar;

                // Any inner separator in the code means one is required right after the serial.
                if (gsCount > 0)
                {
                    if (mark[offset] != BarcodeConsts.SeparatorMark)
                    {
                        return false;
                    }
                    offset++;
                }

                //Проверка разделителя AI
                if (mark[offset] != '9')
                {
                    return false;
                }
                offset++;
                // The AI after the serial must be '93' for the short form and '91' for the long
                // form.
                if (isOffline && (mark[offset] != '3') || isCodeMarking && (mark[offset] != '1'))
                {
                    return false;
                }

                offset++;

                // Long form only: four characters after '91' are skipped unchecked, and then an
                // optional separator and '92' must follow.
                if (isCodeMarking)
                {
                    //Пропускаем c 40 no 43  для  серии + количество
                    offset = offset + 4;

                    if (gsCount > 0)
                    {
                        if (mark[offset] != BarcodeConsts.SeparatorMark)
                        {
                            return false;
                        }
                        offset++;
                    }

                    //Проверка разделителя AI
                    if (mark[offset] != '9')
                    {
                        return false;
                    }
                    offset++;
                    if (mark[offset] != '2')
                    {
                        return false;
                    }

                }
                gtin = prefixGtin;
                countryCode = code;
                serial = realSerial;
                return true;
            }

            return false;
        }
    }
}
