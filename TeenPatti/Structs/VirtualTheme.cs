/*
 * Holds one virtual table theme's details as strings, an index and a default flag, and raises
 * INotifyPropertyChanged so bound UI can refresh when a setter runs. Every setter stores its value
 * and then calls NotifyPropertyChanged with that property's own name. IsPurchased is read-only and
 * derived from the theme URL.
 */
using System;
using System.ComponentModel;

namespace TeenPatti.Structs
{
    // Class to hold virtual table theme details
    public class VirtualTheme: INotifyPropertyChanged
    {
        private String m_themeHash;
        private String m_themeName;
        private String m_themeCost;
        private Int32 m_themeIndex;
        private String m_themeUrl;
        private String m_themeDetailUrl;
        private String m_themeDetailHash;
        private bool m_themeDefault;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        public VirtualTheme()
        {
        }
        
        /// <summary>
        /// True only when ThemeUrl holds text: null or "" gives false, and any non-empty string
        /// gives true. It has no backing field and no change event of its own, so setting ThemeUrl
        /// raises PropertyChanged for "ThemeUrl" only.
        /// </summary>
        public bool IsPurchased
        {
            get
            {
                if (String.IsNullOrEmpty(m_themeUrl))
                    return false;
                
                return true;
            }
        }
        
        public String ThemeName
        {
            // Each setter raises the event even when the new value equals the old one. The literal
            // passed must match the property name exactly, or listeners bound to that property
            // will not match the notification.
            set
            {
                m_themeName = value;
                NotifyPropertyChanged("ThemeName");
            }
            
            get
            {
                return m_themeName;
            }
        }
        
        public String ThemeHash
        {
            set
            {
                m_themeHash = value;
                NotifyPropertyChanged("ThemeHash");
            }
            
            get
            {
                return m_themeHash;
            }
        }
        
        /// <summary>
        /// The cost is kept as text and is not parsed into a number.
        /// </summary>
        public String ThemeCost
        {
            set
            {
                m_themeCost = value;
                NotifyPropertyChanged("ThemeCost");
            }
            
            get
            {
                return m_themeCost;
            }
        }
        
        public String ThemeUrl
        {
            set
            {
                m_themeUrl = value;
                NotifyPropertyChanged("ThemeUrl");
            }
            
            get
            {
                return m_themeUrl;
            }
        }
        
        public String ThemeDetailHash
        {
            set 
            {
                m_themeDetailHash = value;
                NotifyPropertyChanged("ThemeDetailHash");
            }
            
            get
            {
                return m_themeDetailHash;
            }
        }
        
        public String ThemeDetailUrl
        {
            set
            {
                m_themeDetailUrl = value;
                NotifyPropertyChanged("ThemeDetailUrl");
            }
            
            get
            {
                return m_themeDetailUrl;
            }
        }
        
        public Int32 ThemeIndex
        {
            set
            {
                m_themeIndex = value;
                NotifyPropertyChanged("ThemeIndex");
            }
            
            get
            {
                return m_themeIndex;
            }
        }
        
        public bool ThemeDefault
        {
            set
            {
                m_themeDefault = value;
                NotifyPropertyChanged("ThemeDefault");
            }
            
            get
            {
                return m_themeDefault;
            }
        }
        
        /// <summary>
        /// Copies the delegate to a local before the null test, so a handler removed between the
        /// test and the call cannot leave a null to invoke. With no subscribers nothing happens.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
