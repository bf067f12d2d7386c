// Stand-in host program: the start. It sets the plug-in's context, creates the plug-in and reads
// the cashier's typed commands (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Data.Device.Results;
using Brarovo.Front.Api.Data.Device.Tasks;
using Brarovo.Front.Api.Data.Orders;

namespace FrontHost
{
    public static class Program
    {
        /// <summary>The plug-in's own user: it signs in with this PIN.</summary>
        public const string PluginUserPin = "<plugin-user-pin>";

        /// <summary>Arguments: [configs folder] [data folder]; both default to folders beside the program.</summary>
        public static int Main(string[] args)
        {
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var host = CreateDemoHost(
                args.Length > 0 ? args[0] : baseDirectory,
                args.Length > 1 ? args[1] : Path.Combine(baseDirectory, "data"),
                new ConsoleViewManager(Console.In, Console.Out));
            host.Output = Console.Out;
            host.LogWriter = File.CreateText(Path.Combine(host.DataDirectory, "plugin.log"));
            ((StreamWriter)host.LogWriter).AutoFlush = true;

            host.SetPluginContext();
            using (var plugin = new Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineMarkingVerificationPlugin())
                new Session(host, Console.In, Console.Out).Run();
            host.LogWriter.Dispose();
            return 0;
        }

        /// <summary>
        /// Two points of sale with a cash register each (fixed ids, so the saved settings find them on the next
        /// start), a few products and the plug-in's user.
        /// </summary>
        public static Host CreateDemoHost(string configsDirectory, string dataDirectory, ConsoleViewManager viewManager)
        {
            var host = new Host(configsDirectory, dataDirectory, viewManager);
            host.PointsOfSale.Add(new PointOfSale
            {
                Name = "Зал", IsDefault = true,
                CashRegister = new CashRegister { Id = new Guid("11111111-1111-1111-1111-111111111111"), Name = "Касса 1", SerialNumber = "9960440300000001" },
            });
            host.PointsOfSale.Add(new PointOfSale
            {
                Name = "Бар",
                CashRegister = new CashRegister { Id = new Guid("22222222-2222-2222-2222-222222222222"), Name = "Касса 2", SerialNumber = "9960440300000002" },
            });
            var hall = new CookingPlaceType { PointOfSale = host.PointsOfSale[0] };
            host.Products.Add(new Product { Name = "Сигареты", Price = 150m, CookingPlaceType = hall });
            host.Products.Add(new Product { Name = "Обувь", Price = 3500m, CookingPlaceType = hall });
            host.Products.Add(new Product { Name = "Молоко", Price = 90m, CookingPlaceType = hall });
            host.Products.Add(new Product { Name = "Вода", Price = 60m, CookingPlaceType = hall });
            host.Users.Add(new User { Name = "Плагин", Pin = PluginUserPin });
            return host;
        }
    }

    /// <summary>
    /// The cashier's commands: menu, new, open N, close, add PRODUCT CODE, pay, refund, correction,
    /// external PRODUCT CODE, show, quit. A code may write the group separator as \u001d.
    /// </summary>
    public class Session
    {
        private readonly Host host;
        private readonly TextReader input;
        private readonly TextWriter output;
        private Order current;
        private Order lastPaid;

        public Session(Host host, TextReader input, TextWriter output)
        {
            this.host = host;
            this.input = input;
            this.output = output;
        }

        public void Run()
        {
            output.Write("> ");
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    Execute(line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception e)
                {
                    output.WriteLine("host: " + e.Message);
                }
                output.Write("> ");
            }
            output.WriteLine();
        }

        private void Execute(string[] words)
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "menu":
                    host.MenuButtons.Values.First()((host.ViewManager, host));
                    return;
                case "new":
                case "delivery":
                    current = new Order { Number = host.Orders.Count + 1, IsDelivery = words[0] == "delivery" };
                    host.Orders.Add(current);
                    host.OpenOrderScreen(current);
                    output.WriteLine($"order {current.Number} opened");
                    return;
                case "open":
                    current = host.Orders.First(o => o.Number == int.Parse(words[1]));
                    host.OpenOrderScreen(current);
                    return;
                case "close":
                    host.CloseOrderScreen();
                    return;
                case "add":
                    var product = FindProduct(words[1]);
                    current.ProductItems.Add(new OrderProductItem { Product = product, Price = product.Price, CommodityMark = Code(words) });
                    host.NotifyOrderChanged(current);
                    Show(current);
                    return;
                case "show":
                    Show(current);
                    return;
                case "pay":
                    if (!host.GoToPayment(current))
                    {
                        output.WriteLine("payment refused: the order stays open");
                        return;
                    }
                    PrintCheque(current, false);
                    current.Status = OrderStatus.Closed;
                    host.CloseOrderScreen();
                    lastPaid = current;
                    return;
                case "refund":
                    PrintCheque(lastPaid, true);
                    return;
                case "correction":
                    PrintCorrection(lastPaid);
                    return;
                case "external":
                    var result = host.CallExternalOperation<(string, string, int, Guid), string>(
                        "OnlineMarkingVerificationPlugin", "OnlineCheck", (Code(words), "0", 1, FindProduct(words[1]).Id));
                    output.WriteLine(result);
                    return;
                default:
                    output.WriteLine("commands: menu, new, delivery, open N, close, add PRODUCT CODE, show, pay, refund, correction, external PRODUCT CODE, quit");
                    return;
            }
        }

        private Product FindProduct(string name) => host.Products.First(p => p.Name == name);

        private static string Code(string[] words) => words.Length > 2 ? words[2].Replace("\\u001d", "\u001d") : null;

        private void Show(Order order)
        {
            output.WriteLine($"order {order.Number} ({order.Status}):");
            foreach (var item in order.ProductItems)
                output.WriteLine($"  {item.Product.Name} {item.Price:0.00} {item.CommodityMark?.Replace("\u001d", "\\u001d")}");
        }

        /// <summary>Calls every registered cheque processor around the cheque, as the fiscal register would.</summary>
        public ChequeTask PrintCheque(Order order, bool isRefund)
        {
            var cashRegister = host.PointsOfSale.First(p => p.IsDefault).CashRegister;
            var task = new ChequeTask
            {
                OrderId = order.Id, OrderNumber = order.Number, IsRefund = isRefund, Sales = Sales(order),
            };
            foreach (var processor in host.ChequeProcessors.ToList())
                processor.BeforeDoChequeAction(task, cashRegister, null, host.ViewManager);
            PrintSales(isRefund ? "refund cheque:" : "cheque:", task.Sales);
            foreach (var processor in host.ChequeProcessors.ToList())
                processor.AfterDoChequeAction(task, new PostResult { Success = true }, cashRegister, host, host.ViewManager);
            return task;
        }

        /// <summary>A sale-return correction of a paid order, with the cheque processors called around it.</summary>
        public Ffd11CorrectionTask PrintCorrection(Order order)
        {
            var cashRegister = host.PointsOfSale.First(p => p.IsDefault).CashRegister;
            var task = new Ffd11CorrectionTask
            {
                DocumentType = CorrectionDocumentType.SaleReturn, OrderId = order.Id, OrderNumber = order.Number, Sales = Sales(order),
            };
            foreach (var processor in host.ChequeProcessors.ToList())
                processor.BeforeDoFfd11CorrectionOnPaymentOrderAction(task, cashRegister, host.ViewManager);
            PrintSales("correction cheque:", task.Sales);
            foreach (var processor in host.ChequeProcessors.ToList())
                processor.AfterDoFfd11CorrectionOnPaymentOrderAction(task, new PostResult { Success = true }, cashRegister, host, host.ViewManager);
            return task;
        }

        private static List<ChequeSale> Sales(Order order) => order.ProductItems.Select(i => new ChequeSale
        {
            ProductId = i.Product.Id, CommodityMark = i.CommodityMark,
            Ffd12 = new ChequeSaleFfd12Data { MarkingCode = i.CommodityMark },
        }).ToList();

        private void PrintSales(string heading, List<ChequeSale> sales)
        {
            output.WriteLine(heading);
            foreach (var sale in sales)
                output.WriteLine($"  {host.GetProductById(sale.ProductId).Name} {sale.Ffd12.MarkingCode?.Replace("\u001d", "\\u001d")}");
        }
    }
}
