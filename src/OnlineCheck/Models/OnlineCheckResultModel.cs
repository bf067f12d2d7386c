using System;
using System.Collections.Generic;
using System.Net;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models
{
    /// <summary>
    /// Модель результата онлайн проверки кодов
    /// </summary>
    public class OnlineCheckResultModel
    {
        /// <summary>
        /// Статус результата онлайн проверки
        /// </summary>
        public OnlineCheckStatus OnlineCheckStatus { get; set; }

        /// <summary>
        /// Код HTTP-ответа
        /// </summary>
        public HttpStatusCode HttpCode { get; set; }
        
        /// <summary>
        /// Код ответа тела HTTP-запроса
        /// </summary>
        public OnlineCheckBodyStatusCode? BodyCode { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Дата проверки
        /// </summary>
        public DateTime CheckDateTime { get; set; }

        /// <summary>
        /// Список результатов проверки кодов
        /// </summary>
        public List<OnlineCodeCheckResultModel> Codes { get; set; }

        /// <summary>
        /// Id запроса
        /// </summary>
        public string ReqId { get; set; }

        /// <summary>
        /// Дата/Время отправки запроса
        /// </summary>
        public long? ReqTimestamp { get; set; }

        /// <summary>
        /// Токен технологического оператора
        /// </summary>
        public string GisMtRequestToken { get; set; }
    }

    /// <summary>
    /// Модель результата проверки кода на сервере ИС МТ
    /// </summary>
    public class OnlineCodeCheckResultModel
    {
        /// <summary>
        /// Статус проверки кода
        /// </summary>
        public OnlineCodeCheckStatus CodeCheckStatus { get; set; }

        /// <summary>
        /// Информация о продажах товаров локально с базы данных Х
        /// </summary>
        public bool IsSoldLocalInfo { get; set; }
        
        /// <summary>
        /// ЗНТ: Цена товара в копейках, которая содержится в коде
        /// Если код НЕ ЗНТ - null
        /// </summary>
        public int? PriceFromCode { get; set; }
        
        /// <summary>
        /// КиЗ для проверки
        /// </summary>
        public string Cis { get; set; }

        /// <summary>
        /// Найден ли вех этого КиЗ
        /// </summary>
        public bool Found { get; set; }

        /// <summary>
        /// Является ли КиЗ действительным (TRUE только в случае, если КиЗ действителен)
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// Printview
        /// </summary>
        public string PrintView { get; set; }

        /// <summary>
        /// страна, производитель, тип упаковки, количество расфасовки
        /// Дата окончания срока годности (если есть, года до 2015 включительно, в ISO-формат не удалось преобразовать)
        /// Дата производства (если есть, года до 2015 включительно, в ISO-формат не удалось преобразовать)
        /// Часть GTIN (код продукции) для данного КиЗ (код продукции в кодировке value added tax inf. code). В формате n-14
        /// </summary>
        public string Gtin { get; set; }

        /// <summary>
        /// ИД групп
        /// </summary>
        public int[] GroupIds { get; set; }

        /// <summary>
        /// Был ли этот КиЗ проверен в реальном времени (всегда должно быть true, в имеющихся данных есть ошибка, поэтому в
        /// будущих версиях
        /// всегда будет возвращаться true)
        /// </summary>
        public bool Verified { get; set; }

        /// <summary>
        /// До сих находится в обороте
        /// </summary>
        public bool Realizable { get; set; }

        /// <summary>
        /// Выведен из оборота
        /// </summary>
        public bool Utilised { get; set; }

        /// <summary>
        /// Срок годности: yyyy-MM-dd’T’HH:mm:ss.SSSZ).
        /// </summary>
        public DateTime? ExpireDate { get; set; }

        /// <summary>
        /// Массив сроков годности, указанных производителем
        /// </summary>
        public Dictionary<string, DateTime> VariableExpirations { get; set; }

        /// <summary>
        /// Дата производства: yyyy-MM-dd’T’HH:mm:ss.SSSZ
        /// </summary>
        public DateTime? ProductionDate { get; set; }

        /// <summary>
        /// Вес продукции (для штучных товаров обычно равен 0)
        /// </summary>
        public int? ProductWeight { get; set; }

        /// <summary>
        /// Номер ВСД
        /// </summary>
        public string PrVetDocument { get; set; }

        /// <summary>
        /// Собственник экземпляра товара
        /// </summary>
        public bool? IsOwner { get; set; }

        /// <summary>
        /// Товар выведен из оборота
        /// </summary>
        public bool? IsBlocked { get; set; }

        /// <summary>
        /// Список доступных ОГВ
        /// </summary>
        public Ogv[] Ogvs { get; set; }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Код ошибки
        /// </summary>
        public CodesCheckErrorCode? ErrorCode { get; set; }

        /// <summary>
        /// КиЗ находится в мониторинге
        /// </summary>
        public bool IsTracking { get; set; }

        /// <summary>
        /// Товар помечен как проданный?
        /// </summary>
        public bool Sold { get; set; }

        /// <summary>
        /// Товар включён в перечень групп видов обуви или легкой промышленности, не подлежащих маркировке до 01.03.2020
        /// </summary>
        public EliminationState? EliminationState { get; set; }

        /// <summary>
        /// Минимальная розничная цена в копейках
        /// </summary>
        public int? Mrp { get; set; }

        /// <summary>
        /// Минимальная розничная цена со скидкой в копейках
        /// </summary>
        public int? Smp { get; set; }

        /// <summary>
        /// Продукция в серой зоне
        /// </summary>
        public bool? GrayZone { get; set; }

        /// <summary>
        /// Количество потребительских упаковок в гофрокоробе
        /// </summary>
        public int? InnerUnitCount { get; set; }

        /// <summary>
        /// Количество разукомплектованных потребительских упаковок
        /// </summary>
        public int? SoldUnitCount { get; set; }

        /// <summary>
        /// Описание типа упаковки
        /// Примеры значений:
        /// package – упаковка, box – коробка, bundle - ШВ
        /// group – первичная агрегация в группу, ungroup - разагрегация
        /// set – ассоциация набора упаковок, undressing - разукомплектация, reject - списание
        /// pallet – нулевой вложенный уровень паллеты
        /// </summary>
        public string PackageType { get; set; }

        /// <summary>
        /// ИС МТ КиЗ первого простого кода транспортной упаковки верхнего уровня транспортной упаковки , если код верхнего уровня — составной
        /// </summary>
        public string Parent { get; set; }

        /// <summary>
        /// ИНН производителя (указывается, если код выводится из оборота и контрагент не является владельцем)
        /// </summary>
        public string ProducerInn { get; set; }
    }
}
