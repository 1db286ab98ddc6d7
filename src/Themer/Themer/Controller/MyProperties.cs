/*
 * Holds one theme property: its name, its text value from the theme, and ObjectValue, the object
 * later handed to PropertyHandler.Assigner.
 */
namespace JaldeTro.UIApplier
{
    class MyProperties
    {
        private string _property;
        private object _objectValue;
        private string _value;

        public string Property
        {
            get { return _property; }
            set { _property = value; }
        }
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        public object ObjectValue
        {
            get { return _objectValue; }
            set { _objectValue = value; }
        }
    }
}
