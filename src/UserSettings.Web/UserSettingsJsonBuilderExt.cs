using System;
using System.Web.Script.Serialization;

namespace UserSettings.Web
{
    public static class UserSettingsJsonBuilderExt<TUserSettingsEnum, TUserSettingGroupEnum>
        where TUserSettingsEnum : struct, IConvertible
        where TUserSettingGroupEnum : struct, IConvertible
    {
        public static void SaveToViewBag(UserSettingsJsonBuilder<TUserSettingsEnum, TUserSettingGroupEnum> builder, dynamic viewBag)
        {
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();

            var json = jsSerializer.Serialize(builder.UserSettingsGroupValues);

            viewBag.userSettings = json;
        }

        public static UserSettingsGroupValues<TUserSettingsEnum> DeserializeJson(string userSettingValuesByGroup)
        {
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();

            var userSettings = jsSerializer.Deserialize<UserSettingsGroupValues<TUserSettingsEnum>>(
                userSettingValuesByGroup
                );
            return userSettings;
        }
    }
}
