using System;
using System.Collections.Generic;
using UserSettings.Entities;

namespace UserSettings.Interfaces
{
    /// <summary>
    /// Ids passed here are the integer values of the settings and group enums, as the entity
    /// comments require. Reads take the user id, while updates and inserts take the user name. A
    /// null settingsGuid leaves rows unfiltered by guid.
    /// </summary>
    public interface IUserSettingsReporsitory
    {
        //Необходимо вернуть пользователя из таблицы User, с указанным именем. Если такой не найден, вернуть null
        User GetUserByName(string userName);
        //Необходимо вставить в таблицу User, нового пользователя с указанным именем и вернуть пользователя
        User CreateNewUser(string userName);

        //Необходимо вернуть все записи из таблицы UserSettingValue , связанные с переданными userId, userSettingGroup,userSettingsIds и settingsGuid в случае, если он установлен
        IEnumerable<UserSettingValue> GetUserSettingsValues(
            int userId,
            IEnumerable<int> userSettingIds,
            Guid? settingsGuid,
            int? userSettingGroup_id = null);

        //Необходимо обновить запись в таблице UserSettingValue , связанную с переданными userName, userSettingGroup , userSettingsIds и settingsGuid в случае, если он установлен
        void UpdateUserSettingValue(
            string userName,
            int userSettingGroup_id,
            int userSetting_id,
            string userSettingValue,
            Guid? settingsGuid = null);

        //Необходимо добавить запись в таблицу UserSettingValue, связанную с переданными userName, userSettingGroup_id , userSettingId и settingsGuid в случае, если он установлен
        //При этом необходимо вернуть только что добавленную запись (из таблицы UserSettingValue)
        UserSettingValue InsertNewUserSettingValue(
            string userName,
            int userSettingGroup_id,
            int userSetting_id,
            string userSettingValue,
            Guid? settingsGuid = null);

        //Необходимо вернуть true, если в таблице UserSetting отсутствуют записи с переданными userSettingsIds
        bool MissingUserSettingsExist(IEnumerable<int> userSettingsIds);

        //Необходимо вернуть записи с переданными userSettingsIds из таблицы UserSetting
        IEnumerable<int> GetUserSettings(IEnumerable<int> userSettingsIds);

        //Необходимо добавить запись в таблицу UserSetting
        void InsertUserSetting(UserSetting userSetting);

        //Необходимо вернуть запись с переданным UserSettingsGroup_id из таблицы UserSettingsGroup
        UserSettingsGroup GetUserSettingsGroup(int userSettingsGroup_id);

        //Необходимо добавить запись в таблицу UserSettingsGroup
        void InsertNewUserSettingsGroup(UserSettingsGroup usersettingsGroup);
    }
}
