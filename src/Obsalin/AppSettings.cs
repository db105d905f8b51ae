// One run's settings; the defaults are those the settings dialog's Reset and "0" rule give.
using System;

namespace Obsalin
{
    public class AppSettings
    {
        /// <summary>
        /// Read from the OBSALIN_SITE environment variable when it is set, else the fixed site. Run
        /// trims a trailing slash before adding the listing path.
        /// </summary>
        public string BaseUrl { get; set; } = Environment.GetEnvironmentVariable("OBSALIN_SITE") ?? "https://www.supercasas.com";
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
        public bool IsSaveOnlyHasPhone { get; set; }
        /// <summary>
        /// Save takes the text between the parentheses, "+1" here, and puts it before numbers that
        /// lack a "+".
        /// </summary>
        public string PhoneFormat { get; set; } = "Dominican Republic (+1)";
        public string FilterPhoneInitial { get; set; } = "";
        public string FilterUrls { get; set; } = "";
        /// <summary>
        /// Each Min/Max pair is in seconds. Wait picks a whole number from Min to Max inclusive.
        /// </summary>
        public int IntervalListMin { get; set; } = 20;
        public int IntervalListMax { get; set; } = 30;
        public int IntervalNextPageMin { get; set; } = 1;
        public int IntervalNextPageMax { get; set; } = 3;
        public int IntervalDetailMin { get; set; } = 3;
        public int IntervalDetailMax { get; set; } = 5;
    }
}

namespace Obsalin.Properties
{
    internal static class Resources { }
}
