/*
 * Keeps the process-wide theming state in static fields: the themes read from an XML file, the
 * theme now applied, and a slot array of wrapped forms. ResetThemes empties the theme list and has
 * XMLReader load FileName. AddTheme starts a new theme, and the Add* methods write into the last
 * theme in the array. ApplyTheme and RemoveTheme walk the forms, clear earlier formatting before
 * any new pass, and set disposed forms' slots to null so AddForm can reuse them.
 */
using System;
using System.Windows.Forms;

namespace JaldeTro.UIApplier
{
    static class Controller
    {
        static MyTheme _currentTheme;
        internal static MyTheme CurrentTheme
        {
            // Must be non-null before ApplyTheme runs, because MyForms.SaveFormating and
            // MyControls.SaveFormating read it directly; AddForm applies formatting to a new form
            // only while it is set.
            get { return _currentTheme; }
            set
            {
                _currentTheme = value;
            }
        }

        static MyTheme[] _themes = new MyTheme[0];
        internal static MyTheme[] Themes
        {
            get { return _themes; }
            set { _themes = value;  }
        }
        
        internal static void AddTheme()
        {
            // Grows the array by one per theme, so the newest theme is always last, which is where
            // AddProperty, AddEvent and AddPropertyInEvent write.
            Array.Resize<MyTheme>(ref _themes, _themes.Length + 1);
            _themes[_themes.Length - 1] = new MyTheme();
        }

        internal static void ResetThemes()
        {
            _themes = new MyTheme[0];
            load();
        }

        static MyForms[] myForms = new MyForms[0];

        public static void ApplyTheme()
        {
            for (int i = 0; i < myForms.Length; i++)
            {
                if (myForms[i] != null)
                {
                    // A disposed form's slot is set to null for reuse by AddForm; a live form is
                    // cleared before it is formatted again, so its recorded values do not pile up
                    // across passes.
                    if (!myForms[i].Form.IsDisposed)
                    {
                        myForms[i].ClearFormating();
                        myForms[i].SaveFormating();
                    }
                    else myForms[i] = null;
                }
            }
        }
        public static void ApplyTheme(int i)
        {
            myForms[i].ClearFormating();
            myForms[i].SaveFormating();
        }

        public static void RemoveTheme()
        {
            for (int i = 0; i < myForms.Length; i++)
            {
                if (myForms[i] != null)
                {
                    if (!myForms[i].Form.IsDisposed)
                    {
                        myForms[i].ClearFormating();
                    }
                    else myForms[i] = null;
                }
            }
            _currentTheme = null;
        }

        private static string fileName = "theme.xml";
        public static string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        static XMLReader xmlReader = new XMLReader();

        static bool isXmlLoaded = false;
        internal static bool IsXmlLoaded { get { return isXmlLoaded; } }

        internal static void load()
        {
            xmlReader.Load(fileName);
            isXmlLoaded = true;
        }

        internal static void AddProperty(string Property, string Value)
        {
            // With no theme added yet the index is -1 and this throws IndexOutOfRangeException.
            _themes[_themes.Length - 1].AddProperty(Property, Value);
        }

        internal static void AddEvent(string Event)
        {
            _themes[_themes.Length - 1].AddEvent(Event);
        }
        internal static void AddPropertyInEvent(string Property, string Value)
        {
            _themes[_themes.Length - 1].AddPropertyInEvent(Property, Value);
        }

        public static void AddForm(Form form)
        {
            bool AlreadyExist = false;
            int useThisIndex = 0;
            bool isArrayAvailable = false;
            // The loop never stops early: it records the highest null slot and whether the form is
            // already tracked. For slots [A, null, B, null], a new form C goes into slot 3; if C
            // is already present, nothing happens.
            for (int i = 0; i < myForms.Length; i++)
            {
                if (myForms[i] == null)
                {
                    isArrayAvailable = true;
                    useThisIndex = i;
                    continue;
                }
                if (form == myForms[i].Form)
                {
                    AlreadyExist = true;
                    continue;
                }
            }
            if (!AlreadyExist)
            {
                if (isArrayAvailable)
                {
                    myForms[useThisIndex] = new MyForms(form);
                    if (_currentTheme != null)
                        ApplyTheme(useThisIndex);
                }
                else
                {
                    Array.Resize<MyForms>(ref myForms, myForms.Length + 1);
                    myForms[myForms.Length - 1] = new MyForms(form);
                    if (_currentTheme != null)
                        ApplyTheme(myForms.Length - 1);
                }
            }
        }
    }
}
