/*
 * Reads and writes the executable's appSettings section: single keys, whole objects stored one
 * property per key as name_Property, and groups of keys sharing a prefix that can be deleted
 * together or numbered. Reads go through the cached ConfigurationManager.AppSettings. Writes open
 * the exe configuration file, save it and refresh the section so the next read sees the new
 * values. Configuration errors are caught and written to the console instead of thrown, so callers
 * get empty strings or zero.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;

namespace 边缘网关lite版配置工具
{
    public class Config
    {
        /// <summary>
        /// Prints every key and value to the console, or a note when the section is empty; nothing
        /// is returned.
        /// </summary>
        public static void ReadAllSettings()
        {
            try
            {
                var appSettings = ConfigurationManager.AppSettings;

                if (appSettings.Count == 0)
                {
                    Console.WriteLine("AppSettings is empty.");
                }
                else
                {
                    foreach (var key in appSettings.AllKeys)
                    {
                        Console.WriteLine("Key: {0} Value: {1}", key, appSettings[key]);
                    }
                }
            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error reading app settings");
            }
        }
        public static string ReadSetting(string key)
        {
            try
            {
                var appSettings = ConfigurationManager.AppSettings;
                // A missing key and a configuration error both yield an empty string, so callers
                // cannot tell an absent key from an empty value.
                return appSettings[key] ?? "";
            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error reading app settings");
                return "";
            }

        }

        public static void AddUpdateAppSettings(string key, string value)
        {
            try
            {
                // ConfigurationUserLevel.None opens the application's own config file beside the
                // executable, not a per-user file.
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                // The indexer returns null for an unknown key, which selects Add; an existing key
                // is overwritten in place, so keys never duplicate.
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                configFile.Save(ConfigurationSaveMode.Modified);
                // ConfigurationManager.AppSettings is cached; without this refresh, ReadSetting
                // and getKeysCount would keep returning the values from before the save.
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error writing app settings");
            }
        }

        /// <summary>
        /// 把构架结构的type 类型 保存到配置文件的格式  构架名_property = value
        /// </summary>
        /// <typeparam name="T">构架类型 class 或者 struct</typeparam>
        /// <param name="obj">构架 类型的实列 </param>
        /// <param name="name">构架名 </param>
        public static void saveConfig<T>(T obj, string name) where T : class
        {
            // Every public property becomes the key name_Property, so name "dev" and property Port
            // give "dev_Port". A null value is stored as an empty string, and each property
            // triggers its own save of the file.
            foreach (var item in obj.GetType().GetProperties())
            {
                AddUpdateAppSettings(name + "_" + item.Name, (item.GetValue(obj) ?? "").ToString());
            }

        }
        /// <summary>
        /// Mirrors saveConfig: each public property reads name_Property and converts the text with
        /// Convert.ChangeType, so "502" into an int property gives 502. A missing key reads as "",
        /// which fails for numeric types, so such properties keep their current value while string
        /// properties become empty.
        /// </summary>
        public static void loadConfig<T>(T obj, string name) where T : class
        {
            //获取该对象的类型的所有real属性集合对象
            foreach (var item in obj.GetType().GetProperties())
            {
                string str = ReadSetting(name + "_" + item.Name);
                try
                {
                    //设置该real属性的值
                    item.SetValue(obj, Convert.ChangeType(str, item.PropertyType), null);

                }
                catch (Exception)
                {
                    // Failed conversions and properties without a setter throw; skipping them lets
                    // the remaining properties still load.
                    continue;
                }
            }

        }

        /// <summary>
        /// 删除key及其包含关系的所有key
        /// </summary>
        /// <param name="key"></param>
        public static void deleteAllbyKey(string key)
        {
            try
            {
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                //获取所有以参数key开头的keys
                var devKeysList = settings.AllKeys.Where(a => a.IndexOf(key) == 0);
                foreach (var item in devKeysList)
                {
                    settings.Remove(item);
                }
                // Saved once after all removals, then refreshed so cached reads no longer see the
                // deleted keys.
                configFile.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);

            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error delete app settings");
            }
        }

        /// <summary>
        /// 获取key的最新的index，返回以key开头的最后一个key中的数字+1
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static int getKeysCount(string key)
        {
            try
            {
                var appSettings = ConfigurationManager.AppSettings;
                if (appSettings.Count == 0)
                {
                    Console.WriteLine("AppSettings is empty.");
                    return 0;
                }

                //获取所有以参数key开头的keys
                var devKeysList = appSettings.AllKeys.Where(a => a.IndexOf(key) == 0);
                if (devKeysList.Count() > 0)
                {
                    // With key "dev" and last match "dev3_Name", "3_Name" remains; its leading
                    // digits "3" give a result of 4, and a suffix without leading digits gives 0.
                    Match match = Regex.Match(devKeysList.Last().Substring(key.Length), @"^[0-9]+");

                    if (match.Success)
                    {
                        return Convert.ToInt32(match.Value) + 1;
                    }
                    return 0;

                }
                else
                {
                    return 0;
                }

            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error reading app settings");
                return 0;
            }

        }

    }
}
