/*
 * Reads a theme file in one forward pass and passes what it finds to Controller, using element
 * depth to decide what each element means. Depth 1 starts a new theme, depth 2 sets that theme's
 * Name, Description, Version or Author or otherwise names a control type, and depth 3 holds
 * property values or an Event whose child elements are that event's properties. Each value is the
 * text node directly inside an element, and each call adds to whatever was added last, so the
 * order of elements in the file is what links them.
 */
using System;
using System.Xml;

namespace JaldeTro.UIApplier
{
    class XMLReader
    {
        private string FileName = "";
        internal void Load(string fileName)
        {
            FileName = fileName;
            ReadXml();
        }

        private void ReadXml()
        {
            XmlTextReader myXmlReader = new XmlTextReader(FileName);
            // A null resolver stops the reader from fetching external DTDs or entities the file
            // refers to.
            myXmlReader.XmlResolver = null;
            while (myXmlReader.Read())
            {
                if (myXmlReader.NodeType == XmlNodeType.Element)
                {
                    if (myXmlReader.Depth == 1)
                    {
                        Controller.AddTheme();
                    }
                    else if (myXmlReader.Depth == 2)
                    {
                        if (myXmlReader.Name == "Name")
                        {
                            // Moves to the element's first child; only a text node counts, so an
                            // empty element or one holding CDATA leaves the field unset.
                            myXmlReader.Read();
                            if (myXmlReader.NodeType == XmlNodeType.Text)
                            {
                                Controller.Themes[Controller.Themes.Length - 1].Name = myXmlReader.Value;
                            }
                        }
                        else if (myXmlReader.Name == "Description")
                        {
                            myXmlReader.Read();
                            if (myXmlReader.NodeType == XmlNodeType.Text)
                            {
                                Controller.Themes[Controller.Themes.Length - 1].Description = myXmlReader.Value;
                            }
                        }
                        else if (myXmlReader.Name == "Version")
                        {
                            myXmlReader.Read();
                            if (myXmlReader.NodeType == XmlNodeType.Text)
                            {
                                Controller.Themes[Controller.Themes.Length - 1].Version = myXmlReader.Value;
                            }
                        }
                        else if (myXmlReader.Name == "Author")
                        {
                            myXmlReader.Read();
                            if (myXmlReader.NodeType == XmlNodeType.Text)
                            {
                                Controller.Themes[Controller.Themes.Length - 1].Author = myXmlReader.Value;
                            }
                        }
                        else
                        {
                            // Any other depth-2 element is taken as a control type named by its
                            // tag, e.g. <Button> adds a control type called "Button".
                            Controller.Themes[Controller.Themes.Length - 1].AddControlType(myXmlReader.Name);
                        }
                    }
                    else if (myXmlReader.Depth == 3)
                    {
                        if (myXmlReader.Name == "Event")
                        {
                            // Only an Event with exactly one attribute is read, and that
                            // attribute's value, whatever its name, becomes the event name.
                            if (myXmlReader.AttributeCount == 1)
                            {
                                Controller.AddEvent(myXmlReader.GetAttribute(0));
                                myXmlReader.Read();
                                // Walks the Event's content until the reader reaches depth 3 again
                                // at its end tag: each depth-4 element is a property name and its
                                // text child (depth 5) the value, while whitespace and end tags at
                                // depth 4 are stepped over by the Read at the bottom.
                                while (myXmlReader.Depth == 4)
                                {
                                    if (myXmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        String Property = myXmlReader.Name;

                                        myXmlReader.Read();
                                        if (myXmlReader.NodeType == XmlNodeType.Text)
                                        {
                                            Controller.AddPropertyInEvent(Property, myXmlReader.Value);
                                        }
                                    }
                                    myXmlReader.Read();
                                }
                            }
                        }
                        else
                        {
                            // Any other depth-3 element is a property named by its tag with its
                            // text as value, e.g. <BackColor>Red</BackColor>.
                            String Property = myXmlReader.Name;
                            myXmlReader.Read();
                            if (myXmlReader.NodeType == XmlNodeType.Text)
                            {
                                Controller.AddProperty(Property, myXmlReader.Value);
                            }
                        }
                    }
                }
            }
            myXmlReader.Close();
        }
    }
}
