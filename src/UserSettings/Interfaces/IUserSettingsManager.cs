/*
 * Typed API over stored settings: callers pass a user name and enum members, and the
 * implementation turns them into the int ids the repository uses. In UserSettingsManager the
 * single-value read throws unless exactly one row is found.
 */
using System.Collections.Generic;
using UserSettings.Entities;

namespace UserSettings
{
    public interface IUserSettingsManager<TUserSettingsEnum, TUserSettingsGroupEnum>
        where TUserSettingsEnum : struct, System.IConvertible
        where TUserSettingsGroupEnum : struct, System.IConvertible
    {
        UserSettingValue GetSingleUserSettingValue(
            string userName,
            TUserSettingsGroupEnum userSettingsGroup,
            TUserSettingsEnum userSetting
        );

        /// <summary>
        /// In UserSettingsManager, listing no settings reads every member of the setting enum, and
        /// UserSettingsJsonBuilder's constructor relies on this.
        /// </summary>
        IEnumerable<UserSettingValue> GetUserSettingValues(
            string userName,
            TUserSettingsGroupEnum userSettingsGroup,
            params TUserSettingsEnum[] settingsForGet
        );

        void UpdateUserSettingValue(
            string userName,
            TUserSettingsGroupEnum userSettingsGroup,
            TUserSettingsEnum userSetting,
            string userSettingValue
        );

        UserSettingValue InsertNewUserSettingValue(
            string userName,
            TUserSettingsGroupEnum userSettingGroup_id,
            TUserSettingsEnum userSetting,
            string userSettingValue
        );
    }
}
