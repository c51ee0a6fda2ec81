/*
 * Supplies the example's default values and display names. The base constructor gets the default
 * string for each setting, and EnumAlias maps each setting to a Russian label. Only the OrdersGrid
 * group has a label; any other group yields null.
 */
using System.Collections.Generic;

namespace UserSettings.Example
{
    public class ExampleUserSettingProvider : AbstractDefaultUserSettingProvider<ExampleUserSetting, ExampleUserSettingsGroup>
    {
        public ExampleUserSettingProvider()
            : base(new Dictionary<ExampleUserSetting, string>
            {
                { ExampleUserSetting.PageSize, "20" },
                { ExampleUserSetting.SortColumn, "Date" }
            })
        {
            EnumAlias = new Dictionary<ExampleUserSetting, string>
            {
                { ExampleUserSetting.PageSize, "Размер страницы" },
                { ExampleUserSetting.SortColumn, "Столбец сортировки" }
            };
        }

        public override Dictionary<ExampleUserSetting, string> GetUserSettingsEnumAlias()
        {
            return EnumAlias;
        }

        public override string GetUserSettingsGroupEnumAlias(ExampleUserSettingsGroup userSettingGroup)
        {
            // A group value later added to the enum gets no alias here until this comparison
            // covers it.
            return userSettingGroup == ExampleUserSettingsGroup.OrdersGrid ? "Таблица заказов" : null;
        }
    }
}
