using System;
using System.Collections.Generic;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage
{
    /// <summary>
    /// Интерфейс сервиса хранения результатов проверки
    /// </summary>
    public interface ICodesChecksStorageService
    {
        /// <summary>
        /// Запись информации о проверке кода/кодов.
        /// </summary>
        /// <param name="onlineCheck">Информация о запросе проверки кода/кодов маркировки</param>
        /// <returns>Идентификатор записи</returns>
        Guid Insert(OnlineCheckResultModel onlineCheck);

        /// <summary>
        /// Запись информации о проверка КМ.
        /// </summary>
        /// <param name="codeCheck">Информация о проверке кода/кодов маркировки</param>
        /// <param name="onlineCheckId">Идентификатор записи о запросе проверки кода/кодов маркировки</param>
        /// <returns>Идентификатор записи</returns>
        Guid Insert(OnlineCodeCheckResultModel codeCheck, Guid onlineCheckId);

        /// <summary>
        /// Запись информации о проверке отдельного кода маркировки.
        /// </summary>
        /// <param name="localCheck">Информация о проверке кода/кодов маркировки</param>
        /// <returns>Идентификатор записи</returns>
        Guid Insert(LocalCodeCheckResultModel localCheck);

        /// <summary>
        /// Получение информации о запросе проверки КМ.
        /// </summary>
        /// <param name="onlineCheckId">Идентификатор записи запроса проверки КМ</param>
        /// <returns>Информация о проверке КМ</returns>
        OnlineCheckResultModel GetOnlineCheckItem(Guid onlineCheckId);

        /// <summary>
        /// Получение всей информации о запросе проверки КМ.
        /// </summary>
        /// <param name="onlineCheckId">Идентификатор записи запроса проверки КМ</param>
        /// <returns>Информация о проверке КМ</returns>
        OnlineCheckResultModel GetOnlineCheckItemWithCodes(Guid onlineCheckId);

        /// <summary>
        /// Получение информации о проверке КМ.
        /// </summary>
        /// <param name="onlineCheckId">Идентификатор записи запроса проверки КМ</param>
        /// <returns>Информация о проверке КМ</returns>
        List<OnlineCodeCheckResultModel> GetOnlineCheckCodeItems(Guid onlineCheckId);

        /// <summary>
        /// Получение информации о проверке КМ.
        /// </summary>
        /// <param name="code">Коды маркировки</param>
        /// <returns>Информации о проверке КМ</returns>
        List<OnlineCodeCheckResultModel> GetOnlineCheckCodeItems(string code);

        /// <summary>
        /// Получение информации о локальной проверке КМ.
        /// </summary>
        /// <param name="localCheckId">Идентификатор записи проверки КМ</param>
        LocalCodeCheckResultModel GetLocalCheckItem(Guid localCheckId);

        /// <summary>
        /// Выставление флага продажи.
        /// </summary>
        /// <param name="code">Значение кода маркировки</param>
        /// <param name="isSold">Продажа КМ</param>
        /// <returns>Запись обновлена (или нет)</returns>
        bool SetCodeIsSold(string code, bool isSold = true);

        /// <summary>
        /// Удаляет устаревшие записи
        /// </summary>
        /// <param name="expiredDate">пороговое значение срока жизни кода проверки, меньшие значения игнорируются</param>
        /// <returns>кол-во удаленных записей</returns>
        int DeleteExpiredOnlineChecks(DateTime expiredDate);
    }
}
