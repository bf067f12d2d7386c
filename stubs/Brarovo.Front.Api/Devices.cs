// Stand-in for the host program's plug-in API (Brarovo.Front.Api): declarations only.
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Device.Results;
using Brarovo.Front.Api.Data.Device.Tasks;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.Data.Device
{
    public interface ICashRegisterInfo
    {
        Guid Id { get; }

        string Name { get; }

        string SerialNumber { get; }
    }
}

namespace Brarovo.Front.Api.Data.Device.Tasks
{
    public enum CorrectionDocumentType
    {
        SaleReturn = 1,
    }

    public class ChequeTask
    {
        public Guid OrderId { get; set; }

        public int OrderNumber { get; set; }

        public bool IsRefund { get; set; }

        public bool IsCancellation { get; set; }

        public List<ChequeSale> Sales { get; set; }
    }

    public class Ffd11CorrectionTask
    {
        public CorrectionDocumentType DocumentType { get; set; }

        public Guid OrderId { get; set; }

        public int OrderNumber { get; set; }

        public List<ChequeSale> Sales { get; set; }
    }

    public class ChequeSale
    {
        public Guid ProductId { get; set; }

        public string CommodityMark { get; set; }

        public ChequeSaleFfd12Data Ffd12 { get; set; }
    }

    public class ChequeSaleFfd12Data
    {
        public string MarkingCode { get; set; }
    }
}

namespace Brarovo.Front.Api.Data.Device.Results
{
    public class PostResult
    {
        public bool Success { get; set; }

        public string Message { get; set; }
    }

    public class BeforeDoChequeActionResult
    {
        public List<ChequeSale> Sales { get; set; }
    }
}

namespace Brarovo.Front.Api.Devices
{
    public class CashRegisterChequeExtensions
    {
    }

    public interface IChequeTaskProcessor
    {
        bool IsPrimary { get; }

        void BeforeOpenSession(ICashRegisterInfo device, IUser authUser, IViewManager viewManager);

        void AfterOpenSession(ICashRegisterInfo device, PostResult result, IViewManager viewManager);

        void BeforePayIn(ICashRegisterInfo device, decimal sumToPayIn, bool isCloseSession, IUser cashier, IViewManager viewManager);

        void AfterPayIn(ICashRegisterInfo device, decimal sum, PostResult result, IViewManager viewManager);

        void BeforePayOut(ICashRegisterInfo device, decimal availableSum, ref decimal sumToPayOut, bool isCloseSession, IUser cashier, IViewManager viewManager);

        void AfterPayOut(ICashRegisterInfo device, decimal sum, PostResult result, IViewManager viewManager);

        BeforeDoChequeActionResult BeforeDoChequeAction(ChequeTask chequeTask, ICashRegisterInfo device, CashRegisterChequeExtensions chequeExtensions, IViewManager viewManager);

        void AfterDoChequeAction(ChequeTask chequeTask, PostResult result, ICashRegisterInfo device, IOperationService operationService, IViewManager viewManager);

        BeforeDoChequeActionResult BeforeDoFfd11CorrectionOnPaymentOrderAction(Ffd11CorrectionTask correctionTask, ICashRegisterInfo device, IViewManager viewManager);

        void AfterDoFfd11CorrectionOnPaymentOrderAction(Ffd11CorrectionTask correctionTask, PostResult result, ICashRegisterInfo device, IOperationService operationService, IViewManager viewManager);

        void BeforeXReport(ICashRegisterInfo device, IUser authUser, IViewManager viewManager);

        void AfterXReport(ICashRegisterInfo device, PostResult result, IViewManager viewManager);

        void BeforeZReport(ICashRegisterInfo device, decimal cashRest, IUser authUser, IViewManager viewManager);

        void AfterZReport(ICashRegisterInfo device, PostResult result, IUser authUser, IViewManager viewManager);
    }
}
