using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// A culture the user interface can be shown in, with the date, time and number formats it uses.
    /// </summary>
    public class Culture
    {
        [Key]
        public string Name { get; set; }

        public string NativeName { get; set; }

        public string Calendar { get; set; }

        public DateTimeFormatInfo DateTimeFormat { get; set; }

        public NumberFormatInfo NumberFormat { get; set; }
    }

    public class DateTimeFormatInfo
    {
        public string ShortDatePattern { get; set; }

        public string LongTimePattern { get; set; }
    }

    public class NumberFormatInfo
    {
        public string NumberDecimalSeparator { get; set; }

        public string NumberGroupSeparator { get; set; }
    }
}
