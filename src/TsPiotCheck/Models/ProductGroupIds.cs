using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models
{
    /// <summary>
    /// Контроль МРЦ по группам продукции.
    /// </summary>
    public enum MrpCheckKind
    {
        /// <summary>Контроль цены (MRP == price)</summary>
        Exact,

        /// <summary>Контроль максимальной цены (MRP &gt;= price)</summary>
        Maximum,

        /// <summary>Контроль минимальной цены (MRP &lt;= price)</summary>
        Minimum
    }

    /// <summary>
    /// Коды групп из сертификата ЦРПТ.
    /// </summary>
    public enum ProductGroupIds
    {
        /// <summary>Разрешенные 1</summary>
        Lp = 1,

        /// <summary>Обувь 2</summary>
        Shoes = 2,

        /// <summary>Табачная продукция 3</summary>
        Tobacco = 3,

        /// <summary>Духи и туалетная вода 4</summary>
        Perfumery = 4,

        /// <summary>Шины и покрышки пневматические резиновые новые 5</summary>
        Tires = 5,

        /// <summary>Фототовары 6</summary>
        Electronics = 6,

        /// <summary>Молочная продукция 8</summary>
        Milk = 8,

        /// <summary>Велосипеды и велосипедные рамы 9</summary>
        Bicycle = 9,

        /// <summary>Кресла-коляски 10</summary>
        Wheelchairs = 10,

        /// <summary>Альтернативная табачная продукция 12</summary>
        Otp = 12,

        /// <summary>Упакованная вода 13</summary>
        Water = 13,

        /// <summary>Товары легкой промышленности 14</summary>
        Furs = 14,

        /// <summary>Пиво и иные напитки из пива 15</summary>
        Beer = 15,

        /// <summary>Никотиносодержащая продукция 16</summary>
        Ncp = 16,

        /// <summary>Биологически активные добавки 17</summary>
        Bio = 17,

        /// <summary>Антисептики и дезинфицирующие средства 19</summary>
        Antiseptic = 19,

        /// <summary>Корма для животных 20</summary>
        PetFood = 20,

        /// <summary>Морепродукты 21</summary>
        Seafood = 21,

        /// <summary>Безалкогольное пиво 22</summary>
        NaBeer = 22,

        /// <summary>Безалкогольные напитки 23</summary>
        SoftDrinks = 23,

        /// <summary>Лекарственные средства для ветеринарного применения 26</summary>
        VetPharma = 26,

        /// <summary>Игрушки 27</summary>
        Toys = 27,

        /// <summary>Радиоэлектронная продукция 28</summary>
        Radio = 28,

        /// <summary>Консервы 32</summary>
        Conserve = 32,

        /// <summary>Масложировая продукция 33</summary>
        VegetableOil = 33,

        /// <summary>Бытовая химия 35</summary>
        Chemistry = 35,

        /// <summary>Бакалея 37</summary>
        Grocery = 37,

        /// <summary>Строительные материалы и комплектующие 39</summary>
        Construction = 39,

        /// <summary>Автомобильные медиа-жидкости 43</summary>
        AutoFluids = 43,

        /// <summary>Кондитерские изделия 45</summary>
        Sweets = 45
    }

    /// <summary>
    /// Хелпер для получения типа проверки МРЦ по идентификаторам групп продукции.
    /// </summary>
    public static class ProductGroupIdsHelper
    {
        /// <summary>
        /// Определяет тип проверки МРЦ по идентификаторам групп продукции.
        /// </summary>
        public static MrpCheckKind GetMrpCheckKind(int[] groupIds)
        {
            // Null or empty input falls back to exact price control, the same result as groups
            // with no special rule.
            if (groupIds == null || groupIds.Length == 0)
                return MrpCheckKind.Exact;

            // Tobacco is checked before the nicotine groups, so an array holding 3 together with
            // 12 or 16 gets exact control, not minimum; reordering these checks changes that
            // result.
            if (IsTobacco(groupIds))
                return MrpCheckKind.Exact;

            // Otp (12) and Ncp (16) use minimum control, so the price must be at or above the MRP.
            // One matching id in the array is enough.
            var hasNicotine = groupIds.Any(productGroup =>
                productGroup == (int)ProductGroupIds.Otp
                || productGroup == (int)ProductGroupIds.Ncp);

            if (hasNicotine)
                return MrpCheckKind.Minimum;

            // All other groups, including ids absent from ProductGroupIds, get exact control.
            return MrpCheckKind.Exact;
        }

        /// <summary>
        /// Проверяет, относится ли группа к табачной продукции.
        /// </summary>
        public static bool IsTobacco(int[] groupIds)
        {
            // A null array gives false instead of throwing, so this can be called on its own
            // without the guard in GetMrpCheckKind.
            var isTobacco = groupIds?.Any(productGroup =>
                productGroup == (int)ProductGroupIds.Tobacco) ?? false;
            return isTobacco;
        }
    }
}
