/*
 * Holds one theme: descriptive strings plus an array of control-type entries, each with its own
 * properties and events. AddControlType appends an entry for a type name. AddProperty, AddEvent
 * and AddPropertyInEvent write into the newest entry, so a type must be added first; with none,
 * the index is -1 and IndexOutOfRangeException is thrown. MyControls and MyForms read the entries
 * in array order.
 */
using System;

namespace JaldeTro.UIApplier
{
    public class MyTheme
    {
        private string _name;
        private string _version;
        private string _author;
        private string _description;
        
        public string Name 
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        internal void AddControlType(string type)
        {
            Array.Resize<MyControlType>(ref _myControlType, _myControlType.Length + 1);
            _myControlType[_myControlType.Length - 1] = new MyControlType();
            _myControlType[_myControlType.Length - 1].ControlType = type;
        }

        MyControlType[] _myControlType = new MyControlType[0];
        internal MyControlType[] MyControlType 
        { 
            get { return _myControlType; }
            set { _myControlType = value; }
        }

        internal void AddProperty(string Property, string Value) 
        {
            _myControlType[_myControlType.Length - 1].AddProperty(Property, Value);
        }

        internal void AddEvent(string Event)
        {
            _myControlType[_myControlType.Length - 1].AddEvent(Event);
        }
        
        internal void AddPropertyInEvent(string Property, string Value)
        {
            _myControlType[_myControlType.Length - 1].AddPropertyInEvent(Property, Value);
        }
    }
}
