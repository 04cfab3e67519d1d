/*
 * Keeps one XML settings document in memory and writes changes back to Config/OCRConfig.xml, a
 * path relative to the working directory. LoadSettingsData must run first, because until then _doc
 * is null and every SetSetting overload does nothing. Each overload turns its value into text for
 * SetSettingInDocument, which creates or updates a section/setting element and saves when asked.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Xml.Linq;
using System.IO;
using System.Globalization;

namespace CsImageOCR
{
    public static class Settings
    {
        private static readonly string _settingsPath;
        /// <summary>
        /// Null until LoadSettingsData succeeds, and shared by all setters.
        /// </summary>
        private static XDocument? _doc;

        public enum SettingType
        {
            Bool,
            Int,
            Float,
            String
        }

        static Settings()
        {
            _settingsPath = Path.Combine("Config", "OCRConfig.xml");
        }

        public static void SetSetting(string sectionName, string settingName, string valueStr,
            bool modifyFile = true)
        {
            if (_doc == null)
                return;
            SetSettingInDocument(_doc, sectionName, settingName, valueStr, modifyFile: modifyFile);
        }

        public static void SetSetting(string sectionName, string settingName, float value,
            bool modifyFile = true)
        {
            if (_doc == null)
                return;
            // Invariant culture fixes the decimal point, so 0.5 is stored as "0.5" even under a
            // locale that writes "0,5".
            SetSettingInDocument(_doc, sectionName, settingName, value.ToString(CultureInfo.InvariantCulture),
                modifyFile: modifyFile);
        }

        public static void SetSetting(string sectionName, string settingName, bool value,
            bool modifyFile = true)
        {
            if (_doc == null)
                return;

            SetSettingInDocument(_doc, sectionName, settingName, value.ToString(), modifyFile: modifyFile);
        }

        public static void SetSetting(string sectionName, string settingName, int value,
            bool modifyFile = true)
        {
            if (_doc == null)
                return;
            SetSettingInDocument(_doc, sectionName, settingName, value.ToString(),
                modifyFile: modifyFile);
        }

        private static void SetSettingInDocument(XDocument? settingDoc, string sectionName, string settingName, string valueStr,
            string fallback=null, bool modifyFile = false)
        {
            if (_doc == null) return;
            try
            {
                // Descendants searches the whole tree, so a section at any depth matches, and only
                // the first in document order is used.
                var section = _doc.Descendants(sectionName).FirstOrDefault();
                if (settingDoc != null)
                    section = settingDoc.Descendants(sectionName).FirstOrDefault();

                if (section == null)
                {
                    // A missing section is appended under the root with the setting inside, e.g.
                    // section A and setting B give <A><B>value</B></A>.
                    _doc.Root.Add(new XElement(sectionName,
                        new XElement(settingName, valueStr)));
                }
                else
                {
                    // Element checks only the section's direct children.
                    var setting = section.Element(settingName);
                    if (setting == null)
                    {
                        section.Add(new XElement(settingName, valueStr));
                    }
                    else
                    {
                        setting.SetValue(valueStr);
                    }
                }

                // With modifyFile false the edit stays in memory until a later call saves.
                SaveSetting(_doc, modifyFile);
            }
            catch (Exception e)
            {
                // Failures are written to debug output and passed on to the caller.
                Debug.WriteLine(e.Message);
                throw;
            }
        }

        private static void SaveSetting(XDocument doc, bool modifyFile=true)
        {
            if (doc == null)
                return;
            if(modifyFile)doc.Save(_settingsPath);
        }

        public static void LoadSettingsData()
        {
            // Replaces any earlier in-memory document, dropping unsaved edits; a missing or
            // malformed file makes Load throw.
            _doc = XDocument.Load(_settingsPath);
        }
    }
}
