using System;
using UserSettings.Interfaces;
using Core.Web.Helpers;
using System.Web.Mvc;
using System.Web.Services;
using NLog;

namespace UserSettings.Web
{
    /// <summary>
    /// Base for the settings endpoints; subclasses supply the repository and default provider. Both
    /// type arguments must be enums, which the manager checks when it is built.
    /// </summary>
    public abstract class BaseUserSettingController<TUserSettingsEnum, TUserSettingGroupEnum> : Controller
        where TUserSettingsEnum : struct, IConvertible
        where TUserSettingGroupEnum : struct, IConvertible
    {
        private Logger _logger;

        protected Logger Logger
        {
            get
            {
                if (_logger == null)
                {
                    // Named after the concrete controller type and created on first use.
                    _logger = LogManager.GetLogger(GetType().Name);
                }
                return _logger;
            }
        }

        protected abstract IDefaultUserSettingProvider<TUserSettingsEnum, TUserSettingGroupEnum> GetDefaultUserSettingProvider();
        protected abstract IUserSettingsReporsitory GetUserSettingsRepository();

        /// <summary>	Обновление/изменение настроек пользователя. </summary>
        /// <param name="userSettingValuesByGroup">	Набор значений настроек пользователя, относящихся к одной группе настроек. </param>
        [WebMethod]
        [HttpPost]
        	public ActionResult UpdateUserSettings(string userSettingValuesByGroup)
        	{
        		return UpdateSettings(userSettingValuesByGroup);
        	}

        /// <summary>	Сохранение настроек пользователя и получение ссылки на настройки. </summary>
        /// <param name="userSettingValuesByGroup">	Набор значений настроек пользователя, относящихся к одной группе настроек. </param>
        [HttpPost]
        	public ActionResult SaveUserSettingsLink(string userSettingValuesByGroup)
        	{
        		// A new guid on each call stores the posted values as a fresh copy and leaves the
        		// user's own values unchanged; the guid is returned to the caller.
        		return UpdateSettings(userSettingValuesByGroup, Guid.NewGuid());
        	}

        private ActionResult UpdateSettings(string userSettingValuesByGroup, Guid? guid = null)
        {
            try
            {
                // необходимо добавить провайдер для менеджера по умолчанию в коллекцию зависимостей, чтобы менеджер не требовал явного указания провайдера.
                InjectionHelper.RegisterInstance(new EmptyUserSettingProvider<TUserSettingsEnum, TUserSettingGroupEnum>());

                UserSettingsManager<TUserSettingsEnum, TUserSettingGroupEnum> userSettingsManager = new UserSettingsManager<TUserSettingsEnum, TUserSettingGroupEnum>(GetUserSettingsRepository(), GetDefaultUserSettingProvider(), guid);
                // GetUserByName compares names exactly, so all callers must lowercase the same way
                // or they reach a different user.
                string userLogin = User.Identity.Name.ToLower();

                var userSettings = DeserializeJson(userSettingValuesByGroup);

                // Идентификатор группы устанавливается однократно для всех настроек.
                TUserSettingGroupEnum userSettingGroupId = (TUserSettingGroupEnum)(object)userSettings.userSettingGroupId;

                if (guid == null)
                {
                    // Обновление настроек.
                    // Если guid не задан, то настройки обновляются.
                    foreach (var userSettingValue in userSettings.userSettingValues.Values)
                    {
                        // Settings posted as JSON null are skipped.
                        if (userSettingValue != null)
                        {
                            // Update rewrites only existing rows for this user, group and null
                            // guid; a setting never read before keeps no value.
                            userSettingsManager.UpdateUserSettingValue(userLogin, userSettingGroupId, userSettingValue.userSetting_id, userSettingValue.settingValue);
                        }
                    }
                }
                else
                {
                    // Когда guid не null - настройки сохраняются с новым ключом, таким образом, значения настроек не изменяются.
                    foreach (var userSettingValue in userSettings.userSettingValues.Values)
                    {
                        if (userSettingValue != null)
                        {
                            // The manager was built with the new guid, so every insert is stored
                            // under it.
                            userSettingsManager.InsertNewUserSettingValue(userLogin, userSettingGroupId, userSettingValue.userSetting_id, userSettingValue.settingValue);
                        }
                    }
                }

                // guid is null for a plain update; clients get {"isSuccess":true,"guid":null}.
                return Json(new { isSuccess = true, guid = guid });
            }
            catch (Exception ex)
            {
                // Bad JSON, a bad group cast and repository errors all give 400 with a fixed
                // message; the details go only to the log.
                HttpHelper.SetBadRequestSatus();
                Logger.Error("При сохранении или обновлении настроек пользователя произошла ошибка: " + ex);
                return Json("При сохранении или обновлении настроек пользователя произошла ошибка: ");
            }
        }

        private static UserSettingsGroupValues<TUserSettingsEnum> DeserializeJson(string userSettingValuesByGroup)
        {
            return UserSettingsJsonBuilderExt<TUserSettingsEnum, TUserSettingGroupEnum>.DeserializeJson(userSettingValuesByGroup);
        }
    }
}
