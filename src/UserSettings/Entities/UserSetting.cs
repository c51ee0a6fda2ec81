namespace UserSettings.Entities
{
    /// <summary>
    /// Row of the UserSetting table, which the repository checks and inserts by id.
    /// </summary>
    public class UserSetting
    {
        //Этот id должен быть равен числу, которое возвращает userSetting в виде object как integer
        //UserSetting_id or ValueOfUserSettingsEnum
        public int id { get; set; }
        public string SettingName { get; set; }
    }
}
