using System;

namespace GARTENO.AppSettings.Settings {
    /// <summary>
    /// Marks a property of an ApplicationSettings subclass as a stored user setting; Default is
    /// the value read when none is stored.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertySettingAttribute : Attribute {
        public object Default { get; set; }
    }
}
