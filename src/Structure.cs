/*
 * Holds parsed theme data for one control type: its own property name/value pairs and a list of
 * named events, each carrying its own pairs. Every add appends to the end of its array, which is
 * what lets AddPropertyInEvent target the event added last.
 */
using System;

namespace JaldeTro.UIApplier
{
    /// <summary>
    /// A named event together with the property name/value pairs listed under it.
    /// </summary>
    class MyEvents
    {
        private string _event;
        public string Event
        {
            get
            {
                return _event;
            }
            set
            {
                _event = value;
            }
        }
        internal MyProperties[] MyProperties
        {
            get
            {
                return _myProperties;
            }
            set
            {
                _myProperties = value;
            }
        }
        internal void AddProperty(String Property, String Value)
        {
            // Array.Resize copies into a new array one slot longer, so each add costs the current
            // length; repeated names are kept as separate entries in order.
            Array.Resize<MyProperties>(ref _myProperties, _myProperties.Length + 1);
            _myProperties[_myProperties.Length - 1] = new MyProperties();
            _myProperties[_myProperties.Length - 1].Property = Property;
            _myProperties[_myProperties.Length - 1].Value = Value;
        }
        private MyProperties[] _myProperties = new MyProperties[0];
    }
    class MyControlType
    {
        private string _controlType;
        internal string ControlType
        {
            get
            {
                return _controlType;
            }
            set
            {
                _controlType = value;
            }
        }
        internal MyProperties[] MyProperties
        {
            get
            {
                return _myProperties;
            }
            set
            {
                _myProperties = value;
            }
        }
        internal void AddProperty(String Property, String Value)
        {
            Array.Resize<MyProperties>(ref _myProperties, _myProperties.Length + 1);
            _myProperties[_myProperties.Length - 1] = new MyProperties();
            _myProperties[_myProperties.Length - 1].Property = Property;
            _myProperties[_myProperties.Length - 1].Value = Value;
        }
        internal MyEvents[] MyEvents
        {
            get
            {
                return _myEvents;
            }
            set
            {
                _myEvents = value;
            }
        }
        internal void AddEvent(String Event)
        {
            Array.Resize<MyEvents>(ref _myEvents, _myEvents.Length + 1);
            _myEvents[_myEvents.Length - 1] = new MyEvents();
            _myEvents[_myEvents.Length - 1].Event = Event;
        }
        /// <summary>
        /// Appends to the most recently added event, so AddEvent must run first; with no events the
        /// index is -1 and the call throws IndexOutOfRangeException.
        /// </summary>
        internal void AddPropertyInEvent(String Property, String Value)
        {
            _myEvents[_myEvents.Length - 1].AddProperty(Property, Value);
        }
        /// <summary>
        /// Both arrays start empty rather than null, so the Add methods can read Length on first
        /// use.
        /// </summary>
        private MyProperties[] _myProperties = new MyProperties[0];
        private MyEvents[] _myEvents = new MyEvents[0];
    }    
}
