using System;
using System.Collections.Generic;
using System.Linq;
using UserSettings.Entities;
using UserSettings.Extensions;

namespace UserSettings
{
    // ReSharper disable once ClassCannotBeInstantiated Because this class always instantiated
    public class UserSettingsJsonBuilder
        <TUserSettingValue, TUserSettingGroup>
        where TUserSettingValue : struct, IConvertible
        where TUserSettingGroup : struct, IConvertible
    {
        private readonly TUserSettingGroup _userSettingsGroup;
        public string UserName { get; set; }
        private IEnumerable<UserSettingValue> UserSettings { get; set; }
        private Dictionary<string, UserSettingsValue<TUserSettingValue>> Settings { get; set; }

        private List<string> NonRequiredSettings { get; set; }

        public UserSettingsJsonBuilder(
            string userName
            , TUserSettingGroup userSettingsGroup,
            IUserSettingsManager
                <TUserSettingValue, TUserSettingGroup>
                userSettingManager)
        {
            _userSettingsGroup = userSettingsGroup;
            UserName = userName;
            UserSettings = userSettingManager.GetUserSettingValues(UserName, userSettingsGroup);
            Settings = new Dictionary<string, UserSettingsValue<TUserSettingValue>>();
            NonRequiredSettings = new List<string>();
        }

        public bool CheckCurrentUserSettingsGroup(TUserSettingGroup userSettingGroup)
        {
            return Convert.ToInt32(_userSettingsGroup) == Convert.ToInt32(userSettingGroup);
        }

        public UserSettingsJsonBuilder<TUserSettingValue, TUserSettingGroup> Add(params TUserSettingValue[] userSettings)
        {
            foreach (TUserSettingValue setting in userSettings)
            {
                UserSettingsValue<TUserSettingValue> userSettingsValue;
                try
                {
                    userSettingsValue = GetUserSettingsValue(setting);
                }
                catch (Exception e)
                {
                    if (NonRequiredSettings.Contains(setting.ToString()))
                    {
                        userSettingsValue = null;
                    }
                    else
                    {
                        throw e;
                    }
                }
                Settings.Add(setting.ToString(), userSettingsValue);
            }
            return this;
        }

        public UserSettingsJsonBuilder<TUserSettingValue, TUserSettingGroup> AddNonRequired(
            params TUserSettingValue[] userSettings)
        {
            foreach (TUserSettingValue setting in userSettings)
            {
                NonRequiredSettings.Add(setting.ToString());
            }
            return Add(userSettings);
        }

        public UserSettingsJsonBuilder<TUserSettingValue, TUserSettingGroup> Override(
            TUserSettingValue userSettings,
            string overrideValue)
        {
            var setting = userSettings.ToString();
            UserSettingsValue<TUserSettingValue> value;
            if (!Settings.TryGetValue(setting, out value))
            {
                throw new ArgumentException(string.Format("Свойство {0} не добавлено в UserSettings", setting));
            }
            if (string.IsNullOrEmpty(overrideValue))
            {
                return this;
            }
            Settings[setting] = value ?? new UserSettingsValue<TUserSettingValue> { userSetting_id = userSettings };
            Settings[setting].settingValue = overrideValue;
            return this;
        }

        public UserSettingsJsonBuilder<TUserSettingValue, TUserSettingGroup> Override(
            Dictionary<TUserSettingValue, string> overrideValues)
        {
            foreach (KeyValuePair<TUserSettingValue, string> overrideValue in overrideValues)
            {
                Override(overrideValue.Key, overrideValue.Value);
            }
            return this;
        }

        private UserSettingsValue<TUserSettingValue> GetUserSettingsValue(TUserSettingValue userSettings)
        {
            return new UserSettingsValue<TUserSettingValue>
            {
                userSetting_id = userSettings,
                settingValue =
                    UserSettings.BySettingId(Convert.ToInt32(userSettings))
                        .SettingValue
            };
        }

        public string GetUserSettingValue(TUserSettingValue userSettings)
        {
            return Settings[userSettings.ToString()]?.settingValue;
        }

        public UserSettingsGroupValues<TUserSettingValue> UserSettingsGroupValues
        {
            get
            {
                return new UserSettingsGroupValues<TUserSettingValue>
                {
                    userSettingGroupId = Convert.ToInt32(_userSettingsGroup),
                    userSettingValues = Settings
                };
            }
        }
    }
}
