/*
 * Groups virtual themes under a named category and tracks whether the category is selected. It
 * raises INotifyPropertyChanged for name and selection changes through the same copy-then-invoke
 * helper that VirtualTheme uses.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

// Class to hold virtual table theme details
namespace TeenPatti.Structs
{
    public class VirtualThemeCategory : INotifyPropertyChanged
    {
        private String m_categoryName;
        private bool isSelected_;
        /// <summary>
        /// This public list is created in the constructor, so it starts empty rather than null.
        /// Adding or removing themes raises no change event, since it is a plain List.
        /// </summary>
        public List<VirtualTheme> m_virtualThemes;
        
        public VirtualThemeCategory()
        {
            m_virtualThemes = new List<VirtualTheme>();
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        public String CategoryName
        {
            set
            {
                m_categoryName = value;
                NotifyPropertyChanged("CategoryName");
            }
            
            get
            {
                return m_categoryName;
            }
        }
        
        public bool IsSelected
        {
            get
            {
                return isSelected_;
            }
            
            // Raised on every set, even when the selection does not change.
            set
            {
                isSelected_ = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
        
        protected void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
