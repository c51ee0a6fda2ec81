/*
 * Converts grouped user setting values to and from JSON with JavaScriptSerializer: SaveToViewBag
 * writes a builder's values into a view bag, and DeserializeJson parses posted JSON back into
 * UserSettingsGroupValues for the settings controller.
 */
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

            // The view bag receives a serialized JSON string, not the object itself.
            viewBag.userSettings = jsSerializer.Serialize(builder.UserSettingsGroupValues);
        }

        public static UserSettingsGroupValues<TUserSettingsEnum> DeserializeJson(string userSettingValuesByGroup)
        {
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();

            // Malformed JSON throws here; the controller catches it and answers with a bad
            // request.
            return jsSerializer.Deserialize<UserSettingsGroupValues<TUserSettingsEnum>>(
                userSettingValuesByGroup
                );
        }
    }
}
