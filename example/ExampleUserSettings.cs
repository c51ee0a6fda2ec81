/*
 * Setting ids and group ids for the example, numbered from 1.
 */
namespace UserSettings.Example
{
    public enum ExampleUserSetting
    {
        PageSize = 1,
        SortColumn = 2
    }

    public enum ExampleUserSettingsGroup
    {
        OrdersGrid = 1
    }
}
