/*
 * Drives SettingsController end to end against its static in-memory repository. Each test builds a
 * controller over a fake HttpContext, calls actions directly and deserializes the JSON from Index.
 * Each test uses a distinct user name, because the repository is shared by every controller
 * instance and values from one test would otherwise show up in another. In the update and link
 * tests, Index runs first so the user and default values are stored before anything changes them.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Script.Serialization;
using UserSettings.Example;
using UserSettings.Web;
using Xunit;

namespace UserSettings.Tests
{
    public class SettingsControllerTests
    {
        /// <summary>
        /// Sets PageSize, id 1, in group 1 to 50. The keys are setting names, as in the dictionary
        /// that Index returns.
        /// </summary>
        private const string PageSizeJson = "{\"userSettingGroupId\":1,\"userSettingValues\":{\"PageSize\":{\"userSetting_id\":1,\"settingValue\":\"50\"}}}";

        private HttpContext _httpContext;

        private SettingsController Controller(string userName)
        {
            // The principal is set on this context, and the controller reads User from it through
            // the wrapper.
            _httpContext = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()))
            {
                User = new GenericPrincipal(new GenericIdentity(userName), new string[0])
            };
            var controller = new SettingsController();
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(_httpContext), new RouteData(), controller);
            return controller;
        }

        private static UserSettingsGroupValues<ExampleUserSetting> Index(SettingsController controller, Guid? guid = null)
        {
            return UserSettingsJsonBuilderExt<ExampleUserSetting, ExampleUserSettingsGroup>.DeserializeJson(
                ((ContentResult)controller.Index(guid)).Content);
        }

        [Fact]
        public void IndexGivesTheGroupsSettingsAsJson()
        {
            var settings = Index(Controller("index-user"));

            Assert.Equal(1, settings.userSettingGroupId);
            // userSetting_id deserializes to the enum, so id 1 compares equal to PageSize.
            Assert.Equal(ExampleUserSetting.PageSize, settings.userSettingValues["PageSize"].userSetting_id);
            Assert.Equal("20", settings.userSettingValues["PageSize"].settingValue);
            Assert.Equal("Date", settings.userSettingValues["SortColumn"].settingValue);
        }

        [Fact]
        public void UpdateUserSettingsChangesThatUsersValues()
        {
            var controller = Controller("update-user");
            Index(controller);

            var result = (JsonResult)controller.UpdateUserSettings(PageSizeJson);

            // A plain update creates no link, so guid comes back null.
            Assert.Equal("{\"isSuccess\":true,\"guid\":null}", new JavaScriptSerializer().Serialize(result.Data));
            Assert.Equal("50", Index(controller).userSettingValues["PageSize"].settingValue);
        }

        [Fact]
        public void SaveUserSettingsLinkSavesValuesUnderNewGuid()
        {
            var controller = Controller("link-user");
            Index(controller);

            var result = (JsonResult)controller.SaveUserSettingsLink(
                "{\"userSettingGroupId\":1,\"userSettingValues\":{\"PageSize\":{\"userSetting_id\":1,\"settingValue\":\"50\"},\"SortColumn\":{\"userSetting_id\":2,\"settingValue\":\"Name\"}}}");

            // The anonymous result is read by reflection. Its guid then selects the link's values
            // in Index.
            var guid = (Guid?)result.Data.GetType().GetProperty("guid").GetValue(result.Data);
            Assert.True((bool)result.Data.GetType().GetProperty("isSuccess").GetValue(result.Data));
            var saved = Index(controller, guid).userSettingValues;
            Assert.Equal("50", saved["PageSize"].settingValue);
            Assert.Equal("Name", saved["SortColumn"].settingValue);
            // Without a guid, the user's own PageSize stays at the default 20, so the link holds a
            // separate copy.
            Assert.Equal("20", Index(controller).userSettingValues["PageSize"].settingValue);
        }

        [Fact]
        public void BodyThatIsNotJsonGivesBadRequest()
        {
            var controller = Controller("error-user");
            // Под Mono JavaScriptSerializer при заданном HttpContext.Current навсегда переходит на конфигурацию
            // веб-приложения, которая ищется по виртуальному пути приложения.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext.Current = _httpContext;
            try
            {
                // The action catches the parse failure, sets 400 through HttpContext.Current and
                // returns a message string as Data.
                var result = (JsonResult)controller.UpdateUserSettings("not json");

                Assert.Equal(400, _httpContext.Response.StatusCode);
                Assert.StartsWith("При сохранении или обновлении настроек", (string)result.Data);
            }
            finally
            {
                // Cleared so that later tests run without this context.
                HttpContext.Current = null;
            }
        }
    }
}
