namespace UserSettings.Entities
{
    /// <summary>
    /// Row of the UserSettingsGroup table, which the repository reads and inserts by id.
    /// </summary>
    public class UserSettingsGroup
    {
        //Этот id должен быть равен числу, которое возвращает userSettingGroup в виде object как integer
        //UserSettingGroup id or ValueOfUserSettingGroupEnum
        public int id { get; set; }
        public string Name { get; set; }
    }
}
