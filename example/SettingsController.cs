/*
 * Wires the example into MVC. The base controller gets the provider and the repository through the
 * two overrides. Index returns the current user's OrdersGrid settings as JSON, taken from a saved
 * link when a guid is given. The repository is static, so stored values outlive each request and
 * controller instance within the process, while a new provider is built on each call.
 */
using System;
using System.Web.Mvc;
using UserSettings.Interfaces;
using UserSettings.Web;

namespace UserSettings.Example
{
    public class SettingsController : BaseUserSettingController<ExampleUserSetting, ExampleUserSettingsGroup>
    {
        private static readonly InMemoryUserSettingsRepository Repository = new InMemoryUserSettingsRepository();

        protected override IDefaultUserSettingProvider<ExampleUserSetting, ExampleUserSettingsGroup> GetDefaultUserSettingProvider()
        {
            return new ExampleUserSettingProvider();
        }

        protected override IUserSettingsReporsitory GetUserSettingsRepository()
        {
            return Repository;
        }

        [HttpGet]
        public ActionResult Index(Guid? guid)
        {
            // The name is lowercased, so names differing only in case share one set of settings.
            var builder = new UserSettingsJsonBuilder<ExampleUserSetting, ExampleUserSettingsGroup>(
                    User.Identity.Name.ToLower(),
                    ExampleUserSettingsGroup.OrdersGrid,
                    new UserSettingsManager<ExampleUserSetting, ExampleUserSettingsGroup>(GetUserSettingsRepository(), GetDefaultUserSettingProvider(), guid))
                .Add(ExampleUserSetting.PageSize, ExampleUserSetting.SortColumn);

            // The JSON string is stored in ViewBag.userSettings and is read back as the response
            // body.
            UserSettingsJsonBuilderExt<ExampleUserSetting, ExampleUserSettingsGroup>.SaveToViewBag(builder, ViewBag);

            return Content((string)ViewBag.userSettings, "application/json");
        }
    }
}
