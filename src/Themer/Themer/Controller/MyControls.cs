/*
 * Wraps a single control and applies the current theme to it. SaveFormating walks the theme's
 * control-type entries, assigns each matching property through PropertyHandler and records what
 * Assigner returns, then calls GenerateEvents. GenerateEvents converts each event's properties
 * once and reapplies them whenever that event fires. ClearFormating replays the recorded values in
 * reverse and empties every event list, ready for another SaveFormating. Handlers are never
 * detached; ClearEvents only empties their lists, so their loops then run zero times.
 */
using System;
using System.Windows.Forms;

namespace JaldeTro.UIApplier
{
    class MyControls
    {
        /// <summary>
        /// True from the end of SaveFormating until the next ClearFormating; MyForms.ClearFormating
        /// skips wrappers where it is false.
        /// </summary>
        private bool _isLoaded;
        private Control _control;
        
        internal bool IsLoaded
        {
            get { return _isLoaded; }
        }
        public Control MyControl
        {
            get { return _control; }
            set { _control = value; }
        }

        /// <summary>
        /// _myProperties records, in the order applied, each property SaveFormating set and the
        /// object Assigner returned for it; ClearFormating gives these back to Assigner, newest
        /// first.
        /// </summary>
        private MyProperties[] _myProperties = new MyProperties[0];
        private MyEvents[] _myEvents = new MyEvents[0];

        /// <summary>
        /// One flag per event with a branch in GenerateEvents. A flag is set the first time its
        /// handler is attached and is never reset, so a later GenerateEvents for the same event
        /// only swaps the property list.
        /// </summary>
        private bool IsClickGenerated = false;
        private bool IsEnterGenerated = false;
        private bool IsMouseClickGenerated = false;
        private bool IsMouseDownGenerated = false;
        private bool IsMouseEnterGenerated = false;
        private bool IsMouseHoverGenerated = false;
        private bool IsMouseLeaveGenerated = false;
        private bool IsMouseMoveGenerated = false;
        private bool IsMouseUpGenerated = false;
        private bool IsPaintGenerated = false;
        private bool IsEnabledChangedGenerated = false;
        
        /// <summary>
        /// Per-event property lists, read by the matching handler each time the event fires.
        /// GenerateEvents replaces a list rather than merging it, so when two theme entries for one
        /// control name the same event, the later one wins.
        /// </summary>
        private MyProperties[] ClickProperties = new MyProperties[0];
        private MyProperties[] EnterProperties = new MyProperties[0];
        private MyProperties[] MouseClickProperties = new MyProperties[0];
        private MyProperties[] MouseDownProperties = new MyProperties[0];
        private MyProperties[] MouseEnterProperties = new MyProperties[0];
        private MyProperties[] MouseHoverProperties = new MyProperties[0];
        private MyProperties[] MouseLeaveProperties = new MyProperties[0];
        private MyProperties[] MouseMoveProperties = new MyProperties[0];
        private MyProperties[] MouseUpProperties = new MyProperties[0];
        private MyProperties[] PaintProperties = new MyProperties[0];
        private MyProperties[] EnabledChangedProperties = new MyProperties[0];


        /// <summary>
        /// Convertor and Assigner both return an array; this class keeps element 0 only when
        /// element 1 is not null.
        /// </summary>
        private PropertyHandler propertyHandler = new PropertyHandler();

        /// <summary>
        /// Only stores the control; nothing is applied until SaveFormating, which MyForms calls for
        /// a new wrapper only while a theme is current.
        /// </summary>
        internal MyControls(Control control)
        {
            _control = control;
        }

        /// <summary>
        /// Takes one event entry from the theme. It attaches the matching handler unless it is
        /// already attached, then stores the entry's property list for that handler after
        /// converting each text value with Convertor. Names are matched case-insensitively, so
        /// "Click" and "CLICK" both select the click branch. A name that matches no branch changes
        /// no list.
        /// </summary>
        internal void GenerateEvents(MyEvents Events)
        {
            // Generate Paint by Default
            _control.Paint += new PaintEventHandler(_control_Paint);

            string MyEvent = Events.Event;
            if (MyEvent.ToLower() == "click")
            {
                if (!IsClickGenerated)
                {
                    _control.Click += new System.EventHandler(_control_Click);
                    IsClickGenerated = true;
                }
                // The theme's own array is stored, not a copy, so the ObjectValue written below
                // lands on the theme's MyProperties objects.
                ClickProperties = Events.MyProperties;
                for (int i = 0; i < ClickProperties.Length; i++)
                {
                    // Conversion happens once here rather than in the handler. If element 1 comes
                    // back null, ObjectValue keeps its previous value, which is null for a fresh
                    // entry, and the handler still passes it to Assigner.
                    object[] objValue = propertyHandler.Convertor(_control, ClickProperties[i].Property,
                        ClickProperties[i].Value);
                    if (objValue[1] != null)
                        ClickProperties[i].ObjectValue = objValue[0];
                }
            }
            else
                if (MyEvent.ToLower() == "enabledchanged")
                {
                    if (!IsEnabledChangedGenerated)
                    {
                        // EnabledChanged fires on both enabling and disabling, so this list is
                        // applied in either direction.
                        _control.EnabledChanged += new System.EventHandler(_control_EnabledChanged);
                        IsEnabledChangedGenerated = true;
                    }
                    EnabledChangedProperties = Events.MyProperties;
                    for (int i = 0; i < EnabledChangedProperties.Length; i++)
                    {
                        object[] objValue = propertyHandler.Convertor(_control, EnabledChangedProperties[i].Property,
                            EnabledChangedProperties[i].Value);
                        if (objValue[1] != null)
                            EnabledChangedProperties[i].ObjectValue = objValue[0];
                    }
                }
                else
                    if (MyEvent.ToLower() == "enter")
                    {
                        if (!IsEnterGenerated)
                        {
                            // Enter fires when the control becomes the active control, for example
                            // by tabbing or clicking into it.
                            _control.Enter += new System.EventHandler(_control_Enter);
                            IsEnterGenerated = true;
                        }
                        EnterProperties = Events.MyProperties;
                        for (int i = 0; i < EnterProperties.Length; i++)
                        {
                            object[] objValue = propertyHandler.Convertor(_control, EnterProperties[i].Property,
                                EnterProperties[i].Value);
                            if (objValue[1] != null)
                                EnterProperties[i].ObjectValue = objValue[0];
                        }
                    }
                    else
                        if (MyEvent.ToLower() == "mouseclick")
                        {
                            if (!IsMouseClickGenerated)
                            {
                                // The handler ignores the mouse arguments, so the same values
                                // apply wherever the click lands.
                                _control.MouseClick += new System.Windows.Forms.MouseEventHandler(_control_MouseClick);
                                IsMouseClickGenerated = true;
                            }
                            MouseClickProperties = Events.MyProperties;
                            for (int i = 0; i < MouseClickProperties.Length; i++)
                            {
                                object[] objValue = propertyHandler.Convertor(_control, MouseClickProperties[i].Property,
                                    MouseClickProperties[i].Value);
                                if (objValue[1] != null)
                                    MouseClickProperties[i].ObjectValue = objValue[0];
                            }
                        }
                        else
                            if (MyEvent.ToLower() == "mousedown")
                            {
                                if (!IsMouseDownGenerated)
                                {
                                    _control.MouseDown += new System.Windows.Forms.MouseEventHandler(_control_MouseDown);
                                    IsMouseDownGenerated = true;
                                }
                                MouseDownProperties = Events.MyProperties;
                                for (int i = 0; i < MouseDownProperties.Length; i++)
                                {
                                    object[] objValue = propertyHandler.Convertor(_control, MouseDownProperties[i].Property,
                                        MouseDownProperties[i].Value);
                                    if (objValue[1] != null)
                                        MouseDownProperties[i].ObjectValue = objValue[0];
                                }
                            }
                            else
                                if (MyEvent.ToLower() == "mouseenter")
                                {
                                    if (!IsMouseEnterGenerated)
                                    {
                                        // Event lists only ever assign. Nothing undoes a value
                                        // they set except another event's list or, for a property
                                        // also recorded in _myProperties, ClearFormating's replay,
                                        // so undoing a mouseenter change is the job of a
                                        // mouseleave entry.
                                        _control.MouseEnter += new System.EventHandler(_control_MouseEnter);
                                        IsMouseEnterGenerated = true;
                                    }
                                    MouseEnterProperties = Events.MyProperties;
                                    for (int i = 0; i < MouseEnterProperties.Length; i++)
                                    {
                                        object[] objValue = propertyHandler.Convertor(_control, MouseEnterProperties[i].Property,
                                            MouseEnterProperties[i].Value);
                                        if (objValue[1] != null)
                                            MouseEnterProperties[i].ObjectValue = objValue[0];
                                    }
                                }
                                else
                                    if (MyEvent.ToLower() == "mousehover")
                                    {
                                        if (!IsMouseHoverGenerated)
                                        {
                                            _control.MouseHover += new System.EventHandler(_control_MouseHover);
                                            IsMouseHoverGenerated = true;
                                        }
                                        MouseHoverProperties = Events.MyProperties;
                                        for (int i = 0; i < MouseHoverProperties.Length; i++)
                                        {
                                            object[] objValue = propertyHandler.Convertor(_control, MouseHoverProperties[i].Property,
                                                MouseHoverProperties[i].Value);
                                            if (objValue[1] != null)
                                                MouseHoverProperties[i].ObjectValue = objValue[0];
                                        }
                                    }
                                    else
                                        if (MyEvent.ToLower() == "mouseleave")
                                        {
                                            if (!IsMouseLeaveGenerated)
                                            {
                                                _control.MouseLeave += new System.EventHandler(_control_MouseLeave);
                                                IsMouseLeaveGenerated = true;
                                            }
                                            MouseLeaveProperties = Events.MyProperties;
                                            for (int i = 0; i < MouseLeaveProperties.Length; i++)
                                            {
                                                object[] objValue = propertyHandler.Convertor(_control, MouseLeaveProperties[i].Property,
                                                    MouseLeaveProperties[i].Value);
                                                if (objValue[1] != null)
                                                    MouseLeaveProperties[i].ObjectValue = objValue[0];
                                            }
                                        }
                                        else
                                            if (MyEvent.ToLower() == "mousemove")
                                            {
                                                if (!IsMouseMoveGenerated)
                                                {
                                                    // MouseMove fires on every pointer movement, so this
                                                    // list goes through Assigner repeatedly while the
                                                    // pointer moves over the control.
                                                    _control.MouseMove += new System.Windows.Forms.MouseEventHandler(_control_MouseMove);
                                                    IsMouseMoveGenerated = true;
                                                }
                                                MouseMoveProperties = Events.MyProperties;
                                                for (int i = 0; i < MouseMoveProperties.Length; i++)
                                                {
                                                    object[] objValue = propertyHandler.Convertor(_control, MouseMoveProperties[i].Property,
                                                        MouseMoveProperties[i].Value);
                                                    if (objValue[1] != null)
                                                        MouseMoveProperties[i].ObjectValue = objValue[0];
                                                }
                                            }
                                            else
                                                if (MyEvent.ToLower() == "mouseup")
                                                {
                                                    if (!IsMouseUpGenerated)
                                                    {
                                                        _control.MouseUp += new System.Windows.Forms.MouseEventHandler(_control_MouseUp);
                                                        IsMouseUpGenerated = true;
                                                    }
                                                    MouseUpProperties = Events.MyProperties;
                                                    for (int i = 0; i < MouseUpProperties.Length; i++)
                                                    {
                                                        object[] objValue = propertyHandler.Convertor(_control, MouseUpProperties[i].Property,
                                                            MouseUpProperties[i].Value);
                                                        if (objValue[1] != null)
                                                            MouseUpProperties[i].ObjectValue = objValue[0];
                                                    }
                                                }
                                                else
                                                    if (MyEvent.ToLower() == "paint")
                                                    {
                                                        if (!IsPaintGenerated)
                                                        {
                                                            _control.Paint += new System.Windows.Forms.PaintEventHandler(_control_Paint);
                                                            IsPaintGenerated = true;
                                                        }
                                                        // This is the list _control_Paint walks on each
                                                        // repaint of the control.
                                                        PaintProperties = Events.MyProperties;
                                                        for (int i = 0; i < PaintProperties.Length; i++)
                                                        {
                                                            object[] objValue = propertyHandler.Convertor(_control, PaintProperties[i].Property,
                                                                PaintProperties[i].Value);
                                                            if (objValue[1] != null)
                                                                PaintProperties[i].ObjectValue = objValue[0];
                                                        }
                                                    }
        }

        /// <summary>
        /// Runs on every repaint and hands ObjectValue to Assigner as stored, with no conversion;
        /// the other handlers below do the same for their own lists.
        /// </summary>
        private void _control_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < PaintProperties.Length; i++) {
                string MyProperty = PaintProperties[i].Property;
                object obj = PaintProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        void _control_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            for (int i = 0; i < MouseUpProperties.Length; i++)
            {
                string MyProperty = MouseUpProperties[i].Property;
                object obj = MouseUpProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        void _control_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            for (int i = 0; i < MouseMoveProperties.Length; i++)
            {
                string MyProperty = MouseMoveProperties[i].Property;
                object obj = MouseMoveProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        void _control_MouseLeave(object sender, EventArgs e)
        {
            for (int i = 0; i < MouseLeaveProperties.Length; i++)
            {
                string MyProperty = MouseLeaveProperties[i].Property;
                object obj = MouseLeaveProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        void _control_MouseHover(object sender, EventArgs e)
        {
            for (int i = 0; i < MouseHoverProperties.Length; i++)
            {
                string MyProperty = MouseHoverProperties[i].Property;
                object obj = MouseHoverProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        void _control_MouseEnter(object sender, EventArgs e)
        {
            for (int i = 0; i < MouseEnterProperties.Length; i++)
            {
                string MyProperty = MouseEnterProperties[i].Property;
                object obj = MouseEnterProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        void _control_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            for (int i = 0; i < MouseDownProperties.Length; i++)
            {
                string MyProperty = MouseDownProperties[i].Property;
                object obj = MouseDownProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        void _control_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            for (int i = 0; i < MouseClickProperties.Length; i++)
            {
                string MyProperty = MouseClickProperties[i].Property;
                object obj = MouseClickProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        void _control_Enter(object sender, EventArgs e)
        {
            for (int i = 0; i < EnterProperties.Length; i++)
            {
                string MyProperty = EnterProperties[i].Property;
                object obj = EnterProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        void _control_EnabledChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < EnabledChangedProperties.Length; i++)
            {
                string MyProperty = EnabledChangedProperties[i].Property;
                object obj = EnabledChangedProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        /// <summary>
        /// Reads ClickProperties when the event fires, so a list replaced by GenerateEvents or
        /// emptied by ClearEvents takes effect on the next click without touching the subscription.
        /// </summary>
        void _control_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < ClickProperties.Length; i++)
            {
                string MyProperty = ClickProperties[i].Property;
                object obj = ClickProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }
        }

        /// <summary>
        /// Empties every event list but leaves the handlers and the Is...Generated flags in place.
        /// The handlers keep firing with nothing to do, and a later GenerateEvents only refills a
        /// list.
        /// </summary>
        private void ClearEvents()
        {
            ClickProperties = new MyProperties[0];
            EnterProperties = new MyProperties[0];
            MouseClickProperties = new MyProperties[0];
            MouseDownProperties = new MyProperties[0];
            MouseEnterProperties = new MyProperties[0];
            MouseHoverProperties = new MyProperties[0];
            MouseLeaveProperties = new MyProperties[0];
            MouseMoveProperties = new MyProperties[0];
            MouseUpProperties = new MyProperties[0];
            PaintProperties = new MyProperties[0];
            EnabledChangedProperties = new MyProperties[0];
        }

        /// <summary>
        /// Walks _myProperties from last to first, giving Assigner back the object recorded for
        /// each property. If BackColor was recorded once from a universal entry and again from a
        /// Button entry, the universal record is replayed last, and its object is what remains.
        /// </summary>
        internal void ClearFormating()
        {
            for (int i = _myProperties.Length - 1; i >= 0; i--)
            {
                string MyProperty = _myProperties[i].Property;
                object obj = _myProperties[i].ObjectValue;
                propertyHandler.Assigner(_control, MyProperty, obj);
            }

            // Event lists are emptied after the replay, so their handlers stop applying theme
            // values once the control is cleared.
            ClearEvents();

            _isLoaded = false;
            // Resetting the record makes the next SaveFormating start empty instead of appending
            // to old entries.
            _myProperties = new MyProperties[0];
        }

        /// <summary>
        /// Requires Controller.CurrentTheme to be set, since reading MyControlType from null
        /// throws. It does not empty _myProperties first, so callers run ClearFormating before
        /// calling it again on the same control.
        /// </summary>
        internal void SaveFormating()
        {
            for (int i = 0; i < Controller.CurrentTheme.MyControlType.Length; i++)
            {
                // Universal entries apply to every control and do not end the loop, but a
                // universal entry listed after a matching type entry is never reached because of
                // the break below.
                if ((Controller.CurrentTheme.MyControlType[i].ControlType.ToLower() == 
                    "universal"))
                {
                    for (int j = 0; j < Controller.CurrentTheme.MyControlType[i].MyProperties.Length; j++)
                    {
                        string MyProperty; string MyValue;
                        MyProperty = Controller.CurrentTheme.MyControlType[i].MyProperties[j].Property;
                        MyValue = Controller.CurrentTheme.MyControlType[i].MyProperties[j].Value;
                        // Assigner gets the raw text here. The property is recorded only when
                        // element 1 of the result is non-null; otherwise it is neither kept nor
                        // restored later.
                        object[] Assign = propertyHandler.Assigner(_control, MyProperty, MyValue);
                        if (Assign[1] != null)
                        {
                            // Growing the array one property at a time keeps record order equal to
                            // assignment order, which ClearFormating relies on when it walks
                            // backwards.
                            Array.Resize<MyProperties>(ref _myProperties, _myProperties.Length + 1);
                            _myProperties[_myProperties.Length - 1] = new MyProperties();
                            _myProperties[_myProperties.Length - 1].Property = MyProperty;
                            _myProperties[_myProperties.Length - 1].ObjectValue = Assign[0];
                        }
                    }
                    for (int j = 0; j < Controller.CurrentTheme.MyControlType[i].MyEvents.Length; j++)
                    {
                        GenerateEvents(Controller.CurrentTheme.MyControlType[i].MyEvents[j]);
                    }
                }
                else
                {
                    // GetType().ToString() gives the full runtime type name, such as
                    // "System.Windows.Forms.Button". The match is exact apart from case, so a
                    // Button entry does not match a class derived from Button.
                    if (Controller.CurrentTheme.MyControlType[i].ControlType.ToLower() ==
                        _control.GetType().ToString().ToLower())
                    {
                        for (int j = 0; j < Controller.CurrentTheme.MyControlType[i].MyProperties.Length; j++)
                        {

                            string MyProperty; string MyValue;
                            MyProperty = Controller.CurrentTheme.MyControlType[i].MyProperties[j].Property;
                            MyValue = Controller.CurrentTheme.MyControlType[i].MyProperties[j].Value;
                            object[] Assign = propertyHandler.Assigner(_control, MyProperty, MyValue);
                            if (Assign[1] != null)
                            {
                                Array.Resize<MyProperties>(ref _myProperties, _myProperties.Length + 1);
                                _myProperties[_myProperties.Length - 1] = new MyProperties();
                                _myProperties[_myProperties.Length - 1].Property = MyProperty;
                                _myProperties[_myProperties.Length - 1].ObjectValue = Assign[0];
                            }
                        }
                        for (int j = 0; j < Controller.CurrentTheme.MyControlType[i].MyEvents.Length; j++)
                        {
                            GenerateEvents(Controller.CurrentTheme.MyControlType[i].MyEvents[j]);
                        }
                        // Only the first matching type entry applies; later entries, typed or
                        // universal, are skipped.
                        break;
                    }
                }
            }
            // Marks the wrapper as formatted even when no entry matched, so MyForms.ClearFormating
            // will still clear it.
            _isLoaded = true;
        }
    }
}
