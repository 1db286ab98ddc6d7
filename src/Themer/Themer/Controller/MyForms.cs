/*
 * Wraps one form: it keeps a MyControls wrapper for each control found beneath the form and
 * records what the theme changed on the form itself. SaveFormating first walks the control tree
 * through ModifyControls, then applies universal and Form entries to the form. ClearFormating
 * replays the form's record in reverse and clears each formatted control wrapper. Controls added
 * to the form later get a wrapper from the ControlAdded handler and are formatted at once if a
 * theme is current.
 */
using System;
using System.Windows.Forms;

namespace JaldeTro.UIApplier
{
    class MyForms
    {
        private Form _form;
        internal Form Form
        {
            get { return _form; }
            set { _form = value; }
        }

        private MyControls[] Controls = new MyControls[0];
        private MyProperties[] _myProperties = new MyProperties[0];
        private PropertyHandler propertyHandler = new PropertyHandler();

        /// <summary>
        /// The constructor subscribes to the form's events at once, so one wrapper per form is
        /// expected; Controller.AddForm checks for duplicates before creating one.
        /// </summary>
        internal MyForms(Form form)
        {
            _form = form;
            GenerateEvent();
        }

        private void GenerateEvent()
        {
            _form.Paint += new PaintEventHandler(_form_Paint);
            _form.SizeChanged += new EventHandler(_form_SizeChanged);
            _form.ControlAdded += new ControlEventHandler(_form_ControlAdded);
        }

        private void _form_ControlAdded(object sender, ControlEventArgs e)
        {
            // ControlAdded is raised for controls added directly to the form; the ModifyControls
            // call below covers the new control's own children.
            Array.Resize<MyControls>(ref Controls, Controls.Length + 1);
            Controls[Controls.Length - 1] = new MyControls(e.Control);
            if (Controller.CurrentTheme != null)
            {
                Controls[Controls.Length - 1].SaveFormating();
                ModifyControls(e.Control.Controls);
            }
        }

        private void _form_SizeChanged(object sender, EventArgs e)
        {
            _form.Invalidate();
        }

        private void _form_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Requires a current theme. Controls are handled before the form itself, and the form gets
        /// properties only, with no event lists.
        /// </summary>
        internal void SaveFormating()
        {
            ModifyControls(_form.Controls);
            for (int i = 0; i < Controller.CurrentTheme.MyControlType.Length; i++) {
                if (Controller.CurrentTheme.MyControlType[i].ControlType.ToLower() ==
                    "universal")
                {
                    for (int j = 0; j < Controller.CurrentTheme.MyControlType[i].MyProperties.Length; j ++)
                        {
                        string MyProperty = Controller.CurrentTheme.MyControlType[i].MyProperties[j].Property;
                        string MyValue = Controller.CurrentTheme.MyControlType[i].MyProperties[j].Value;
                        object[] Assign = propertyHandler.Assigner(_form, MyProperty, MyValue);
                        if (Assign[1] != null)
                        {
                            Array.Resize<MyProperties>(ref _myProperties, _myProperties.Length + 1);
                            _myProperties[_myProperties.Length - 1] = new MyProperties();
                            _myProperties[_myProperties.Length - 1].Property = MyProperty;
                            _myProperties[_myProperties.Length - 1].ObjectValue = Assign[0];
                        }
                    }
                }
                else
                    if (Controller.CurrentTheme.MyControlType[i].ControlType.ToLower() ==
                        "system.windows.forms.form")
                    {
                        // The literal "system.windows.forms.form" is compared, not the form's
                        // runtime type, so a derived form class still picks up this entry. The
                        // first such entry ends the loop.
                        for (int j = 0; j < Controller.CurrentTheme.MyControlType[i].MyProperties.Length; j++)
                        {
                            string MyProperty = Controller.CurrentTheme.MyControlType[i].MyProperties[j].Property;
                            string MyValue = Controller.CurrentTheme.MyControlType[i].MyProperties[j].Value;
                            object[] Assign = propertyHandler.Assigner(_form, MyProperty, MyValue);
                            if (Assign[1] != null)
                            {
                                Array.Resize<MyProperties>(ref _myProperties, _myProperties.Length + 1);
                                _myProperties[_myProperties.Length - 1] = new MyProperties();
                                _myProperties[_myProperties.Length - 1].Property = MyProperty;
                                _myProperties[_myProperties.Length - 1].ObjectValue = Assign[0];
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Recursive and depth first. Each control is matched by reference against the existing
        /// wrappers; a match is cleared and formatted again, otherwise a new wrapper is appended
        /// and formatted.
        /// </summary>
        private void ModifyControls(Control.ControlCollection ControlCollection)
        {
            for (int i = 0; i < ControlCollection.Count; i++) {
                bool IsOld = false;
                for (int j = 0; j < Controls.Length; j++)
                    if (Controls[j].MyControl == ControlCollection[i])
                    {
                        IsOld = true;
                        Controls[j].ClearFormating();
                        Controls[j].SaveFormating();
                        break;
                    }
                if (!IsOld)
                {
                    Array.Resize<MyControls>(ref Controls, Controls.Length + 1);
                    Controls[Controls.Length - 1] = new MyControls(ControlCollection[i]);
                    Controls[Controls.Length - 1].SaveFormating();
                }
                // Children of an MdiClient are not visited here.
                if (ControlCollection[i].GetType() !=
                    typeof(MdiClient))
                    ModifyControls(ControlCollection[i].Controls);
            }
        }

        /// <summary>
        /// Form values are restored before the controls. Only wrappers with IsLoaded set are
        /// cleared, so one created while no theme was current is skipped.
        /// </summary>
        internal void ClearFormating()
        {
            for (int i = _myProperties.Length - 1; i >= 0; i--) {
                string MyProperty = _myProperties[i].Property;
                object obj = _myProperties[i].ObjectValue;
                propertyHandler.Assigner(_form, MyProperty, obj);
            }
            _myProperties = new MyProperties[0];
            for (int i = 0; i < Controls.Length; i++)
                if (Controls[i].IsLoaded)
                    Controls[i].ClearFormating();
        }
    }
}
