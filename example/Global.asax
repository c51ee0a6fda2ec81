<%@ Application Inherits="UserSettings.Example.Global" Language="C#" %>
