/*
 * Maps enum-typed setting requests onto the int-keyed repository and fills gaps when reading. Both
 * reading and setting look up the user by name, create the user if absent, and create the group
 * row if it is missing. Reads also create missing setting rows from the provider's aliases. Reads
 * then insert provider defaults for requested settings that have no stored value, but only when
 * the manager has no settings guid. The guid given at construction filters reads and the single
 * update and insert calls; SetUserSettingValues writes under a guid passed in each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SystemExt;
using UserSettings.Entities;
using UserSettings.Interfaces;

namespace UserSettings
{
    public class UserSettingsManager<TUserSettingsEnum, TUserSettingsGroupEnum> : IUserSettingsManager
        <TUserSettingsEnum, TUserSettingsGroupEnum>
        where TUserSettingsEnum : struct, IConvertible
        where TUserSettingsGroupEnum : struct, IConvertible
    {
        private readonly IUserSettingsReporsitory _userSettingsReporsitory;
        private readonly IDefaultUserSettingProvider<TUserSettingsEnum, TUserSettingsGroupEnum> _defaultUserSettingProvider;
        /// <summary>
        /// Null means values aren't guid-scoped and missing defaults are inserted on read; a set
        /// guid turns that insertion off.
        /// </summary>
        private Guid? _settingsGuid;

        public UserSettingsManager(
            IUserSettingsReporsitory userSettingsReporsitory,
            IDefaultUserSettingProvider<TUserSettingsEnum, TUserSettingsGroupEnum> defaultUserSettingProvider,
            Guid? settingsGuid = null)
        {
            // The generic constraints also admit non-enum structs such as int, so both type
            // parameters go through EnumExt's check before anything is stored.
            EnumExt.ValidateThatTypeIsEnum<TUserSettingsEnum>();
            EnumExt.ValidateThatTypeIsEnum<TUserSettingsGroupEnum>();
            _userSettingsReporsitory = userSettingsReporsitory;
            _defaultUserSettingProvider = defaultUserSettingProvider;
            _settingsGuid = settingsGuid;
        }

        /// <summary>
        /// Runs the full read for one setting, so it may first create the user, setting and group
        /// rows and insert a default.
        /// </summary>
        public UserSettingValue GetSingleUserSettingValue(
           string userName,
           TUserSettingsGroupEnum userSettingsGroup,
           TUserSettingsEnum userSetting)
        {
            var userSettingValues = GetUserSettingValues(
                userName,
                userSettingsGroup,
                userSetting)
                .ToArray();

            if (userSettingValues.Count() > 1)
            {
                throw new Exception(
                    string.Format("Найдено больше одной настройки <{0}>, в группе <{1}>, для пользователя {2}.",
                        userSetting,
                        userSettingsGroup,
                        userName));
            }

            var value = userSettingValues.FirstOrDefault();
            // This is empty when the setting has no stored row and either no default exists or a
            // settings guid blocked inserting one.
            if (value == null)
            {
                throw new Exception(
                    string.Format("Не найдено настройка <{0}>, в группе <{1}>, для пользователя {2}.",
                    userSetting,
                    userSettingsGroup,
                    userName));
            }

            return value;
        }

        public IEnumerable<UserSettingValue> GetUserSettingValues(
            string userName,
            TUserSettingsGroupEnum userSettingsGroup,
            params TUserSettingsEnum[] settingsForGet)
        {
            //Выбираем все значения enum если метод GetUserSettingValues вызван без аргументов
            if (!settingsForGet.Any())
            {
                // An empty params array, as from a call that lists no settings, means every member
                // of the setting enum.
                settingsForGet = EnumExt.GetAllValues<TUserSettingsEnum>().ToArray();
            }

            User user = _userSettingsReporsitory.GetUserByName(userName)
                        //Создаем нового пользователя, в случае, если в БД он отсутствует
                        ?? _userSettingsReporsitory.CreateNewUser(userName);

            Dictionary<TUserSettingsEnum, string> defaultValues = _defaultUserSettingProvider.GetDefaultValues();

            //Получаем настройки , указанные в userSettingIdsForGet
            //Если они отсутствует, то вставляем их значения из defaultUserSettingsValues
            var userSettingIdsForGet = settingsForGet.Select(el=>Convert.ToInt32(el)).ToArray();

            // Setting rows must exist before the values that reference them are inserted below;
            // ids with no alias stay missing.
            InsertMissingUserSettings(userSettingIdsForGet);

            // Also creates the group row if needed, and throws when the provider has no alias for
            // the group.
            var userSettingGroup_id = GetUserSettingsGroupId(userSettingsGroup);

            // Each setting id may appear only once here, because the list is next turned into a
            // dictionary keyed by setting id, which throws on a duplicate.
            List<UserSettingValue> userSettingValues = GetUserSettingValuesByUserOrGuid(user.id, userSettingGroup_id, userSettingIdsForGet);

            //Выбираем настройки , указанные в параметрах метода, отсутствующие в userSettingValues
            Dictionary<int, UserSettingValue> values = userSettingValues.ToDictionary(el=> el.userSetting_id, el=>el);

            // Example: settings A=1 and B=2 are requested, only 1 has a row, and the defaults are
            // {A:"x", B:"y"}, so this yields {2:"y"}. A requested setting with no default is left
            // out of the result entirely. The query is lazy and runs inside AddRange.
            IEnumerable<KeyValuePair<int, string>> missingEnumValue = defaultValues
                .Where(el => settingsForGet.Contains(el.Key))
                .ToDictionary(value => Convert.ToInt32(value.Key), value => value.Value)
                .Where(el=> !values.ContainsKey(el.Key));

            // With a guid set, missing values are left out of the result instead of being
            // inserted.
            if (!_settingsGuid.HasValue)
            {
                //Для каждой missingEnumValue, ищем ее id. Вставляем новую запись в таблицу UserSettingsValue
                userSettingValues.AddRange(
                    missingEnumValue.Select(
                        value =>
                            _userSettingsReporsitory.InsertNewUserSettingValue(
                                userName,
                                userSettingGroup_id,
                                value.Key,
                                value.Value)));
            }

            // Holds the stored rows first, then any defaults just inserted.
            return userSettingValues;
        }

        /// <summary>
        /// Copies the current values of the given settings, read under the manager's own guid, into
        /// settingsGuid's scope: ids already stored there are updated and the rest inserted. It
        /// creates no setting rows or defaults, and it always returns true.
        /// </summary>
        public bool SetUserSettingValues(
            string userName,
            TUserSettingsGroupEnum userSettingsGroup,
            Guid? settingsGuid,
            params TUserSettingsEnum[] settingsForSet)
        {
            //Выбираем все значения enum если метод SetUserSettingValues вызван без аргументов
            if (!settingsForSet.Any())
            {
                settingsForSet = EnumExt.GetAllValues<TUserSettingsEnum>().ToArray();
            }

            User user = _userSettingsReporsitory.GetUserByName(userName)
                        //Создаем нового пользователя, в случае, если в БД он отсутствует
                        ?? _userSettingsReporsitory.CreateNewUser(userName);

            var userSettingGroup_id = GetUserSettingsGroupId(userSettingsGroup);

            var userSettingIdsForSet = settingsForSet.Select(el => Convert.ToInt32(el)).ToArray();

            var values = GetUserSettingValuesByUserOrGuid(user.id, userSettingGroup_id, userSettingIdsForSet);

            //Настройки, уже сохраненные под settingsGuid, обновляются, остальные вставляются
            var savedUserSettingIds = _userSettingsReporsitory.GetUserSettingsValues(user.id, userSettingIdsForSet, settingsGuid, userSettingGroup_id)
                .Select(el => el.userSetting_id).ToArray();

            // Index i walks source rows, not requested ids, so a setting with no source row is
            // skipped rather than written.
            for (int i = 0; i < values.Count && i < userSettingIdsForSet.Length;i++ )
            {
                // Checked against ids already found under settingsGuid, so running this twice
                // updates rows instead of adding new ones.
                if (savedUserSettingIds.Contains(values[i].userSetting_id))
                {
                    _userSettingsReporsitory.UpdateUserSettingValue(userName, userSettingGroup_id, values[i].userSetting_id, values[i].SettingValue, settingsGuid);
                }
                else
                {
                    _userSettingsReporsitory.InsertNewUserSettingValue(userName, userSettingGroup_id, values[i].userSetting_id, values[i].SettingValue, settingsGuid);
                }
            }
            
            return true;
        }

        /// <summary>
        /// Uses the enum's int value as the group id, first inserting a group row named by the
        /// provider's alias if the repository has none. Example: group 2 has no row and the alias
        /// is "Main", so {id 2, Name "Main"} is inserted.
        /// </summary>
        private int GetUserSettingsGroupId(TUserSettingsGroupEnum userSettingsGroup)
        {
            var userSettingGroup_id = Convert.ToInt32(userSettingsGroup);
            if (_userSettingsReporsitory.GetUserSettingsGroup(userSettingGroup_id) == null)
            {
                string alias = _defaultUserSettingProvider.GetUserSettingsGroupEnumAlias(userSettingsGroup);
                // A null or empty alias throws before anything is inserted.
                if (string.IsNullOrEmpty(alias))
                {
                    throw new ArgumentException(string.Format(
                        "Для группы настроек с id {0} не найден псевдоним в коллекции IDefaultUserSettingProvider.GetUserSettingsGroupEnumAlias.", userSettingGroup_id)
                        );
                }
                _userSettingsReporsitory.InsertNewUserSettingsGroup(new UserSettingsGroup
                {
                    id = userSettingGroup_id,
                    Name = alias
                });
            }

            return userSettingGroup_id;
        }

        /// <summary>
        /// Adds setting rows for requested ids the setting table lacks, named from the provider's
        /// alias dictionary. Example: ids {1,2,3} are requested, 1 and 3 are stored, and 2 has an
        /// alias, so one row {id 2} is inserted; an id without an alias is skipped silently.
        /// </summary>
        private void InsertMissingUserSettings(int[] userSettingIdsForGet)
        {
            if (_userSettingsReporsitory.MissingUserSettingsExist(userSettingIdsForGet))
            {
                var userSettingsIds = _userSettingsReporsitory.GetUserSettings(userSettingIdsForGet).ToArray();
                var missingUserSettings = userSettingIdsForGet.Where(userSettingId => !userSettingsIds.Contains(userSettingId));

                // Alias keys are converted to int to compare with the requested ids.
                IEnumerable<UserSetting> userSettings = _defaultUserSettingProvider.GetUserSettingsEnumAlias()
                    .ToDictionary(value => Convert.ToInt32(value.Key), value => value.Value)
                    .Where(el => missingUserSettings.Contains(el.Key))
                    .Select(el =>
                        new UserSetting
                        {
                            id = el.Key,
                            SettingName = el.Value
                        });

                //Вставляем отсутствующие user_setting
                foreach (var userSetting in userSettings)
                {
                    _userSettingsReporsitory.InsertUserSetting(userSetting);
                }
            }
        }

        /// <summary>
        /// Returned as a List so GetUserSettingValues can append inserted defaults and
        /// SetUserSettingValues can index rows.
        /// </summary>
        private List<UserSettingValue> GetUserSettingValuesByUserOrGuid(
            int user_id,
            int userSettingGroup_id,
            IEnumerable<int> userSettingIdsForGet)
        {
            return _userSettingsReporsitory.GetUserSettingsValues(
                            user_id,
                            userSettingIdsForGet,
                            _settingsGuid,
                            userSettingGroup_id)
                                .ToList();
        }

        private static void ValidateThatAllSettingsFromEnumHaveDefaultValues(IDictionary<TUserSettingsEnum, string> defaultValues)
        {
            if (EnumExt.GetAllValues<TUserSettingsEnum>().Where(el => !defaultValues.ContainsKey(el)).Any())
            {
                throw new Exception("Для всех типов настроек должны быть указаны значения по умолчанию");
            }
        }

        private static void ValidateThatSettingsForGetHaveDefaultValues(
            IEnumerable<TUserSettingsEnum> settingsForGet, IDictionary<TUserSettingsEnum, string> defaultValues)
        {
            if (settingsForGet.Where(el => !defaultValues.ContainsKey(el)).Any())
            {
                throw new Exception("Для всех запрошенных типов настроек должны быть указаны значения по умолчанию");
            }
        }

        /// <summary>
        /// Writes straight through, with the enums converted to int ids and the manager's guid; no
        /// user, setting or group row is created first.
        /// </summary>
        public void UpdateUserSettingValue(string userName, TUserSettingsGroupEnum userSettingGroup_id, TUserSettingsEnum userSetting, string userSettingValue)
        {
            _userSettingsReporsitory.UpdateUserSettingValue(
                userName,
                Convert.ToInt32(userSettingGroup_id),
                Convert.ToInt32(userSetting),
                userSettingValue,
                _settingsGuid
                );
        }

        /// <summary>
        /// Returns the row the repository reports as inserted, scoped by the manager's guid.
        /// </summary>
        public UserSettingValue InsertNewUserSettingValue(string userName, TUserSettingsGroupEnum userSettingGroup_id, TUserSettingsEnum userSetting, string userSettingValue)
        {
           return _userSettingsReporsitory.InsertNewUserSettingValue(
                userName,
                Convert.ToInt32(userSettingGroup_id),
                Convert.ToInt32(userSetting),
                userSettingValue,
                _settingsGuid
                );
        }

        /// <summary>
        /// Same as the enum overload but takes a raw setting id; it isn't part of
        /// IUserSettingsManager.
        /// </summary>
        public void UpdateUserSettingValue(string userName, TUserSettingsGroupEnum userSettingGroup_id, int userSetting_id, string userSettingValue)
        {
            _userSettingsReporsitory.UpdateUserSettingValue(
                userName,
                Convert.ToInt32(userSettingGroup_id),
                userSetting_id,
                userSettingValue,
                _settingsGuid
                );
        }
    }
}
