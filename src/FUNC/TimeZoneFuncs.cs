/*
 * Builds a list of time-zone items from a fixed table of offset and place pairs, once per instance
 * in the constructor, keeping the table's order. Each item keeps the bare offset as id, plus a
 * display text that puts the bracketed offset before the place names.
 */
using System.Collections.Generic;

namespace 边缘网关lite版配置工具.FUNC
{
    /// <summary>
    /// 时区列表，按UTC偏移排序。id goes to the device as time_zone, descaribe is what the list
    /// shows. Entry 23 is UTC+08:00, the zone the window presets.
    /// </summary>
    public class TimeZoneFuncs
    {
        public class TimeZoneItem
        {
            public string id { get; set; }
            public string descaribe { get; set; }
        }

        /// <summary>
        /// Only the constructor fills this list. The property has no setter, but callers still get
        /// the same list and can change its contents.
        /// </summary>
        public List<TimeZoneItem> timeZoneInfo { get; } = new List<TimeZoneItem>();

        public TimeZoneFuncs()
        {
            // Column 0 holds the offset and column 1 the place names. Half-hour zones sit between
            // their whole-hour neighbours, so the order follows the offset.
            string[,] zones =
            {
                { "UTC-12:00", "Baker Island" }, { "UTC-11:00", "Pago Pago" }, { "UTC-10:00", "Honolulu" },
                { "UTC-09:00", "Anchorage" }, { "UTC-08:00", "Los Angeles" }, { "UTC-07:00", "Denver" },
                { "UTC-06:00", "Chicago" }, { "UTC-05:00", "New York" }, { "UTC-04:00", "Santiago" },
                { "UTC-03:00", "Buenos Aires" }, { "UTC-02:00", "South Georgia" }, { "UTC-01:00", "Azores" },
                { "UTC+00:00", "London" }, { "UTC+01:00", "Berlin, Paris" }, { "UTC+02:00", "Cairo, Kyiv" },
                { "UTC+03:00", "Moscow" }, { "UTC+03:30", "Tehran" }, { "UTC+04:00", "Dubai" },
                { "UTC+04:30", "Kabul" }, { "UTC+05:00", "Karachi" }, { "UTC+05:30", "New Delhi" },
                { "UTC+06:00", "Dhaka" }, { "UTC+07:00", "Bangkok" }, { "UTC+08:00", "北京, 重庆, 香港" },
                { "UTC+09:00", "Tokyo, Seoul" }, { "UTC+09:30", "Adelaide" }, { "UTC+10:00", "Sydney" },
                { "UTC+11:00", "Noumea" }, { "UTC+12:00", "Auckland" }, { "UTC+13:00", "Nuku'alofa" },
                { "UTC+14:00", "Kiritimati" },
            };
            for (int i = 0; i < zones.GetLength(0); i++)
            {
                // For example, the row {"UTC+09:00", "Tokyo, Seoul"} gives id "UTC+09:00" and
                // descaribe "(UTC+09:00) Tokyo, Seoul".
                timeZoneInfo.Add(new TimeZoneItem { id = zones[i, 0], descaribe = "(" + zones[i, 0] + ") " + zones[i, 1] });
            }
        }
    }
}
