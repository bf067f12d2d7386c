/*
 * Drives whole order flows through the FrontHost test host with the plug-in running. A product is
 * added with a marking code and the host notifies the plug-in. The tests then read the result from
 * the order's external data, the screen text, the host's warnings and errors, and the servers'
 * request log. OrderTestBase builds on PluginTestBase, resets orders and products, and adds two
 * products in the default point of sale. The tests cover checks while editing, repeated codes,
 * delivery orders, tobacco prices, the offline fallback, the payment guard, and the marking data
 * on cheques with the sale and return reports.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using FrontHost;
using Newtonsoft.Json.Linq;
using Xunit;

namespace OnlineMarkingVerificationPlugin.Tests
{
    /// <summary>Orders of the stand-in host, edited the way a cashier does it, with the plug-in running.</summary>
    public abstract class OrderTestBase : PluginTestBase
    {
        protected readonly Product Shoes;
        protected readonly Product Cigarettes;

        protected OrderTestBase()
        {
            // Host is shared, so orders and products are cleared before the test's own products
            // are added.
            Host.Orders.Clear();
            Host.Products.Clear();
            var hall = new CookingPlaceType { PointOfSale = Host.PointsOfSale.Single(p => p.IsDefault) };
            Shoes = new Product { Name = "Обувь", Price = 3500m, CookingPlaceType = hall };
            Cigarettes = new Product { Name = "Сигареты", Price = 150m, CookingPlaceType = hall };
            Host.Products.Add(Shoes);
            Host.Products.Add(Cigarettes);
        }

        protected string Cis(string note) => Servers.Registry.Codes.Single(c => c.Note.StartsWith(note + ":")).Cis;

        protected Order OpenOrder(bool delivery = false)
        {
            // Order numbers run from 1 in the order the test opens them.
            var order = new Order { Number = Host.Orders.Count + 1, IsDelivery = delivery };
            Host.Orders.Add(order);
            Host.OpenOrderScreen(order);
            return order;
        }

        /// <summary>Adds an item as the cashier does and lets the host tell the plug-in.</summary>
        protected OrderProductItem Add(Order order, Product product, string code, params string[] answers)
        {
            // Answers are queued before the notification, because that is when the plug-in asks
            // its questions, for example "y" to accept a tobacco price.
            Answer(answers);
            var item = new OrderProductItem { Product = product, Price = product.Price, CommodityMark = code };
            order.ProductItems.Add(item);
            Host.NotifyOrderChanged(order);
            return item;
        }

        /// <summary>
        /// The plug-in keeps its records as JSON under its own key in the order's external data,
        /// and Items holds one entry per checked item.
        /// </summary>
        protected static JArray Records(Order order) =>
            (JArray)JObject.Parse(Host.TryGetOrderExternalDataByKey(order, "OnlineMarkingVerificationPlugin"))["Items"];

        /// <summary>
        /// Counts requests whose path ends in /check, whichever server received them.
        /// </summary>
        protected int CodesChecksSent() => Servers.Requests.Count(r => r.Path.EndsWith("/check"));

        /// <summary>
        /// Polls every 20 ms for up to 5 s, then asserts once more. A condition met late still
        /// passes, and one never met fails.
        /// </summary>
        protected static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
                Thread.Sleep(20);
            Assert.True(condition());
        }
    }

    public class OrderCheckTests : OrderTestBase
    {
        [Fact]
        public void AllowedCodeIsKeptRecordedAndNotCheckedAgain()
        {
            var order = OpenOrder();
            var item = Add(order, Shoes, Cis("allowed"));

            // The single record holds the checked item's Id, its code and a request Id.
            var record = (JObject)Records(order).Single();
            Assert.Same(item, order.ProductItems.Single());
            Assert.Equal(item.Id, (Guid)record["OrderItemId"]);
            Assert.Equal(Cis("allowed"), (string)record["CommodityMark"]);
            Assert.False(string.IsNullOrEmpty((string)record["ReqId"]));

            var sent = CodesChecksSent();
            // A second notice with nothing changed sends no new check, because the item is already
            // recorded.
            Host.NotifyOrderChanged(order);
            Assert.Equal(sent, CodesChecksSent());

            Add(order, Cigarettes, Cis("tobacco pack"));
            Assert.Equal(2, Records(order).Count);
            // Removing the item drops its record as well, leaving only the tobacco pack.
            order.ProductItems.Remove(item);
            Host.NotifyOrderChanged(order);
            Assert.Equal(Cis("tobacco pack"), (string)Records(order).Single()["CommodityMark"]);
        }

        [Theory]
        [InlineData("blocked")]
        [InlineData("sold")]
        [InlineData(null)]
        public void CodeThatIsNotAllowedIsShownAndRemoved(string note)
        {
            var order = OpenOrder();
            // A null note uses a code that is not in the registry. It is shown with the same
            // blocked text as a blocked or sold code.
            var code = note == null ? "0104600000000000" + "21NotInRegistry" : Cis(note);

            Add(order, Shoes, code);

            Assert.Empty(order.ProductItems);
            Assert.Contains(OnlineCheckResources.CheckResult_Blocked, Screen.ToString());
        }

        [Fact]
        public void RepeatedCodeInTheOrderOrInAnotherOrderIsCleared()
        {
            var first = OpenOrder();
            Add(first, Shoes, Cis("allowed"));
            Add(first, Shoes, Cis("allowed"));
            // The second add of the same code clears the mark on both items of this order.
            Assert.All(first.ProductItems, item => Assert.Null(item.CommodityMark));

            // With the earlier marks cleared, the code is accepted in the first order again, so
            // the add in the second order is the repeat.
            Add(first, Shoes, Cis("allowed"));
            var second = OpenOrder();
            var repeated = Add(second, Shoes, Cis("allowed"));

            Assert.Null(repeated.CommodityMark);
            Assert.Contains(UiResources.DuplicatesCheck_Order, Screen.ToString());
        }

        [Fact]
        public void DeliveryOrderIsCheckedOnlyWhenTheSwitchIsOn()
        {
            var order = OpenOrder(delivery: true);
            Add(order, Shoes, Cis("blocked"));
            // With the delivery switch off, a blocked code on a delivery order is kept.
            Assert.Single(order.ProductItems);

            // Choosing menu item 3 and answering "y" turns the switch on. Reopening the order
            // screen checks the order again and removes the blocked item.
            Menu("3", "y");
            Host.OpenOrderScreen(order);

            Assert.Empty(order.ProductItems);
        }

        [Fact]
        public void TobaccoPriceDifferentFromTheCodeIsReplacedWhenAccepted()
        {
            var order = OpenOrder();
            // The item price of 140 differs from the price in the pack code. Accepting with "y"
            // replaces it with 150 and records the check.
            Cigarettes.Price = 140m;

            Add(order, Cigarettes, Cis("tobacco pack"), "y");

            Assert.Equal(150m, order.ProductItems.Single().Price);
            Assert.Single(Records(order));

            // Declined: the item keeps its price and is not recorded as checked.
            var declined = Add(order, Cigarettes, Cis("tobacco block"), "n");
            Assert.Equal(140m, declined.Price);
            Assert.Single(Records(order));
        }
    }

    public class OfflineFallbackTests : OrderTestBase
    {
        public OfflineFallbackTests()
        {
            // The only GIS MT host answers 503, so checks fall back to the local module.
            Servers.SetUnstable(Servers.GisMtPorts[0], 503);
        }

        [Fact]
        public void LocalModuleChecksWhenGisMtIsUnavailable()
        {
            var order = OpenOrder();
            Add(order, Shoes, Cis("allowed"));
            Add(order, Shoes, Cis("blocked"));

            var record = (JObject)Records(order).Single();
            // The record names the Inst and Version of the local module that did the check.
            Assert.Equal(Servers.Registry.Module.Inst, (string)record["Inst"]);
            Assert.Equal(Servers.Registry.Module.Version, (string)record["Version"]);
            Assert.Contains(Host.Warnings, text => text.Contains(UiResources.OfflineCheckAllowed));
            Assert.Single(order.ProductItems);
            Assert.Contains(OfflineCheckResources.CheckResult_Blocked, Screen.ToString());

            // The GS prefix alone is no separator: the code without its tail is checked too.
            var prefixOnly = Cis("allowed").Substring(0, Cis("allowed").IndexOf('\x1D', 1));
            Add(order, Shoes, prefixOnly);
            Assert.Equal(prefixOnly, (string)Records(order).Last()["CommodityMark"]);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void LocalModuleThatRefusesTheCredentialsFailsTheCheck()
        {
            // A wrong password is saved for the default register, so the module refuses the
            // request and the item is removed with the request-failed text.
            new AuthenticationStoreService().SaveCredentials(TestHost.DefaultRegister.Id.ToString(), ModuleLogin, "Wrong-Pass-1");
            var order = OpenOrder();

            Add(order, Shoes, Cis("allowed"));

            Assert.Empty(order.ProductItems);
            Assert.Contains(OfflineCheckResources.CheckResult_RequestFailed, Screen.ToString());
        }
    }

    public class PaymentAndChequeTests : OrderTestBase
    {
        /// <summary>
        /// A new Session on each use, reading no input and writing to the shared Screen.
        /// </summary>
        private Session Cashier => new Session(Host, TextReader.Null, Screen);

        [Fact]
        public void PaymentIsRefusedWhileAnItemFailsItsCheck()
        {
            var order = OpenOrder();
            // With the order screen closed, the blocked item stays in the order, so the payment
            // guard has something to refuse.
            Host.CloseOrderScreen();
            Add(order, Shoes, Cis("blocked"));

            Assert.False(Host.GoToPayment(order));
            Assert.Contains(UiResources.Error_NavigatingToPaymentScreenCanceled, Host.Warnings);

            order.ProductItems.Clear();
            // Once the blocked item is replaced by an allowed one, payment goes ahead and one
            // record is kept.
            Add(order, Shoes, Cis("allowed"));
            Assert.True(Host.GoToPayment(order));
            Assert.Single(Records(order));
        }

        [Fact]
        public void ChequeGetsTheMarkingDataAndSaleAndReturnAreReported()
        {
            var order = OpenOrder();
            Add(order, Shoes, Cis("allowed"));
            var record = Records(order).Single();

            var cheque = Cashier.PrintCheque(order, false);

            // The marking code is followed by ### and tag entries joined by |||. The last entry
            // carries the record's ReqId and ReqTimestamp.
            Assert.Equal(Cis("allowed") + "###1262:030|||1263:21.11.2023|||1264:1944|||1265:UUID=" + record["ReqId"] + "&Time=" + record["ReqTimestamp"],
                cheque.Sales.Single().Ffd12.MarkingCode);
            // The sale report arrives later than the cheque, so the test waits until the registry
            // shows the code as sold.
            WaitFor(() => Servers.Registry.IsSold(Cis("allowed")));

            var corrected = Cashier.PrintCorrection(order);
            // A correction cheque repeats the same marking data.
            Assert.Equal(cheque.Sales.Single().Ffd12.MarkingCode, corrected.Sales.Single().Ffd12.MarkingCode);

            // Printing with true is a return, which puts the code back to not sold.
            Cashier.PrintCheque(order, true);
            WaitFor(() => !Servers.Registry.IsSold(Cis("allowed")));
        }

        [Fact]
        public void FailedSaleReportIsShown()
        {
            var order = OpenOrder();
            Add(order, Shoes, Cis("allowed"));
            Cashier.PrintCheque(order, false);
            WaitFor(() => Servers.Registry.IsSold(Cis("allowed")));

            // Selling the already sold code a second time fails. The failure appears as a warning
            // or error that starts with the Error_Sell text for the product.
            Cashier.PrintCheque(order, false);

            WaitFor(() => Host.Warnings.Concat(Host.Errors).Any(text => text.StartsWith(string.Format(OfflineCheckResources.Error_Sell, Shoes.Name))));
        }
    }
}
