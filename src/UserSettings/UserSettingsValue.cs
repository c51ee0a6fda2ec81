/*
 * One builder entry: the setting's enum member and its string value.
 */
namespace UserSettings
{
    public class UserSettingsValue<TUserSettingsEnum>
    {
        public TUserSettingsEnum userSetting_id { get; set; }

        public string settingValue { get; set; }
    }
}
