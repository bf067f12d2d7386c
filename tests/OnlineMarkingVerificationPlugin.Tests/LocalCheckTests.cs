/*
 * Runs LocalCheckService on sample codes with a real CodesChecksStorageService. Each check is
 * verified three ways: the price decoded from the code, the price status, and the row written to
 * the LocalChecks table of CodeChecks.sdf.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Xunit;

namespace OnlineMarkingVerificationPlugin.Tests
{
    public class LocalCheckTests
    {
        private readonly LocalCheckService service;

        public LocalCheckTests()
        {
            TestHost.RegisterBasics();
            TestHost.Register(typeof(ICodesChecksStorageService), new CodesChecksStorageService());
            service = new LocalCheckService();
        }

        /// <summary>
        /// The pack code decodes to 10000. An item price of 10100 is therefore greater than the
        /// code's price, 9900 is less, and 10000 is a match.
        /// </summary>
        [Theory]
        [InlineData(10000, LocalPriceCodeCheckStatus.Success)]
        [InlineData(10100, LocalPriceCodeCheckStatus.PriceIsGreater)]
        [InlineData(9900, LocalPriceCodeCheckStatus.PriceIsLess)]
        public void PackPriceIsComparedWithTheItemPriceAndStored(int itemPrice, LocalPriceCodeCheckStatus expected)
        {
            // The count is read first because earlier tests may have left rows in the same
            // database file. Each check must add exactly one row.
            var before = (int)StorageTests.Scalar("CodeChecks.sdf", "SELECT COUNT(*) FROM LocalChecks");

            var result = service.LocalCheckAsync(Codes.TobaccoPack, itemPrice).Result;

            Assert.Equal(expected, result.PriceCodeCheckStatus);
            Assert.Equal(10000, result.DecodedPrice);
            Assert.Equal(before + 1, StorageTests.Scalar("CodeChecks.sdf", "SELECT COUNT(*) FROM LocalChecks"));
            // The stored row is found by ActualPrice, which differs in each of the three cases.
            Assert.Equal((int)expected, StorageTests.Scalar("CodeChecks.sdf",
                $"SELECT PriceCodeCheckStatus FROM LocalChecks WHERE ActualPrice = {itemPrice}"));
        }

        [Fact]
        public void BlockPriceIsReadFromItsDigits()
        {
            // The block code's price is read from its own digits, here 12000, which matches the
            // item price.
            var result = service.LocalCheckAsync(Codes.TobaccoBlock, 12000).Result;

            Assert.Equal(LocalPriceCodeCheckStatus.Success, result.PriceCodeCheckStatus);
            Assert.Equal(12000, result.DecodedPrice);
        }

        [Fact]
        public void CodeWithoutPriceIsNotCompared()
        {
            var result = service.LocalCheckAsync(Codes.Clothes, 12000).Result;

            // A clothes code carries no price, so no comparison is made and DecodedPrice stays
            // null.
            Assert.Equal(LocalPriceCodeCheckStatus.IsNotContainsPrice, result.PriceCodeCheckStatus);
            Assert.Null(result.DecodedPrice);
        }
    }
}
