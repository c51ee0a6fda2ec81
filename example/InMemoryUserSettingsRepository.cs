// Хранилище настроек в памяти: стоит на месте репозитория приложения, работающего с базой данных.
using System;
using System.Collections.Generic;
using System.Linq;
using UserSettings.Entities;
using UserSettings.Interfaces;

namespace UserSettings.Example
{
    /// <summary>
    /// Each list stands for one table. Rows refer to each other only by id fields: a value holds
    /// user_id, userSetting_id and userSettingGroup_id. New users and values get ids of list count
    /// plus one.
    /// </summary>
    public class InMemoryUserSettingsRepository : IUserSettingsReporsitory
    {
        private readonly List<User> _users = new List<User>();
        private readonly List<UserSetting> _userSettings = new List<UserSetting>();
        private readonly List<UserSettingsGroup> _userSettingsGroups = new List<UserSettingsGroup>();
        private readonly List<UserSettingValue> _userSettingValues = new List<UserSettingValue>();

        public User GetUserByName(string userName)
        {
            // The name must match exactly, case included. Returns null when no user has that name.
            return _users.FirstOrDefault(el => el.UserName == userName);
        }

        public User CreateNewUser(string userName)
        {
            // Ids run 1, 2, 3 from the list size, so the third user gets id 3. An existing name is
            // not checked, so a repeated name adds a second user.
            var user = new User { id = _users.Count + 1, UserName = userName };
            _users.Add(user);
            return user;
        }

        public IEnumerable<UserSettingValue> GetUserSettingsValues(
            int userId,
            IEnumerable<int> userSettingIds,
            Guid? settingsGuid,
            int? userSettingGroup_id = null)
        {
            // A value matches only when its guid equals settingsGuid. A null guid returns only
            // values without a guid, and a given guid returns only that link's values. A null
            // group id drops the group filter.
            return _userSettingValues
                .Where(el => el.user_id == userId
                             && userSettingIds.Contains(el.userSetting_id)
                             && el.guid == settingsGuid
                             && (userSettingGroup_id == null || el.userSettingGroup_id == userSettingGroup_id))
                .ToList();
        }

        public void UpdateUserSettingValue(
            string userName,
            int userSettingGroup_id,
            int userSetting_id,
            string userSettingValue,
            Guid? settingsGuid = null)
        {
            // For an unknown user, user?.id is null and no user_id equals it, so nothing changes.
            // Every matching value is set, so duplicate rows stay in step.
            User user = GetUserByName(userName);
            foreach (var value in _userSettingValues.Where(el =>
                         el.user_id == user?.id
                         && el.userSettingGroup_id == userSettingGroup_id
                         && el.userSetting_id == userSetting_id
                         && el.guid == settingsGuid))
            {
                value.SettingValue = userSettingValue;
            }
        }

        public UserSettingValue InsertNewUserSettingValue(
            string userName,
            int userSettingGroup_id,
            int userSetting_id,
            string userSettingValue,
            Guid? settingsGuid = null)
        {
            // The user must exist, since .id is read from the lookup without a null check; an
            // unknown name throws here.
            var value = new UserSettingValue
            {
                id = _userSettingValues.Count + 1,
                user_id = GetUserByName(userName).id,
                userSettingGroup_id = userSettingGroup_id,
                userSetting_id = userSetting_id,
                SettingValue = userSettingValue,
                guid = settingsGuid
            };
            _userSettingValues.Add(value);
            return value;
        }

        public bool MissingUserSettingsExist(IEnumerable<int> userSettingsIds)
        {
            // True when any requested id has no stored setting. Example: stored {1} and requested
            // {1, 2} gives true.
            return userSettingsIds.Except(GetUserSettings(userSettingsIds)).Any();
        }

        public IEnumerable<int> GetUserSettings(IEnumerable<int> userSettingsIds)
        {
            // Returns the stored ids that appear among the requested ones, in stored order.
            return _userSettings.Select(el => el.id).Where(userSettingsIds.Contains).ToList();
        }

        public void InsertUserSetting(UserSetting userSetting)
        {
            // Adds without checking for an existing id.
            _userSettings.Add(userSetting);
        }

        public UserSettingsGroup GetUserSettingsGroup(int userSettingsGroup_id)
        {
            // Null when no group has that id.
            return _userSettingsGroups.FirstOrDefault(el => el.id == userSettingsGroup_id);
        }

        public void InsertNewUserSettingsGroup(UserSettingsGroup usersettingsGroup)
        {
            _userSettingsGroups.Add(usersettingsGroup);
        }
    }
}
