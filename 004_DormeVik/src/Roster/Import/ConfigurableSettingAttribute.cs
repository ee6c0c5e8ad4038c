using System;

namespace DormeVik.Roster.Import
{
    /// <summary>
    /// This property is a configurable setting which should be included 
    /// in the configuration wizard
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ConfigurableSettingAttribute : Attribute
    {
        /// <summary>
        /// By default a setting is optional, and an empty DisplayAs means no alternative name is
        /// given.
        /// </summary>
        private bool m_required = false;
        private string m_displayname = string.Empty;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigurableSettingAttribute()
        {
            //Nothing special
        }//end method

        /// <summary>
        /// This value of the parameter is considered required
        /// </summary>
        public bool Required
        {
            get
            {
                return m_required;
            }
            set
            {
                m_required = value;
            }
        }

        /// <summary>
        /// This field indiciates an alternative name to describe the parameter
        /// </summary>
        public string DisplayAs
        {
            get
            {
                return m_displayname;
            }
            set
            {
                m_displayname = value;
            }
        }//end DisplayAs
    }//end class
}//end namespace
