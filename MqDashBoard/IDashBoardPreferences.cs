/*
 * A contract for listing available and installed widgets and for reading and writing the settings
 * string.
 */
using System;
using System.Xml.Linq;
using MqCenCore;
using System.Web.UI;

namespace MqDashBoard
{
    public interface IDashBoardPreferences
    {
        XElement GetAvailableWidgets();
        XElement GetInstalledWidgets();
        string GetSettingsString();
        void SetSettingsString(String SettingsString);
    }
}
