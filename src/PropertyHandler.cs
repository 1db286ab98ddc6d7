/*
 * Applies string settings to objects by reflection: a public property is found by name, the text
 * is parsed into that property's type, and the result is either returned or written to the object.
 * Convertor only converts, the string Assigner converts and sets while returning the previous
 * value, and the object Assigner sets a value already of the right type. Converter picks a parser
 * for each supported type, from colors and sizes to fonts, enums and regions built from a small
 * shape syntax, with PointArray and FloatArray parsing the number lists that syntax uses.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;

namespace JaldeTro.UIApplier
{
    class PropertyHandler
    {
        /// <summary>
        /// Returns a two-element array holding the converted value and whether the property exists.
        /// A missing property gives [null, false], and a property of a type Converter doesn't
        /// handle gives [null, true]. Parse errors are not caught and reach the caller.
        /// </summary>
        internal object[] Convertor(object control, string Property, string Value)
        {
            object[] myObject = new object[2];
            myObject[0] = null;
            myObject[1] = false;
            PropertyInfo myPropertyInfo = control.GetType().GetProperty(Property);
            if (myPropertyInfo != null)
            {
                myObject[0] = Converter(myPropertyInfo.PropertyType, Value);
                myObject[1] = true;
            }
            return myObject;
        }
        /// <summary>
        /// Same result shape as Convertor, except slot 0 holds the property's value before the set,
        /// which a caller can later pass back through the object overload. The old value is read
        /// before conversion, so a failed conversion throws with the property left unchanged.
        /// </summary>
        internal object[] Assigner(object control, string Property, string Value)
        {
            object[] myObject = new object[2];
            myObject[0] = null;
            myObject[1] = false;
            PropertyInfo myPropertyInfo = control.GetType().GetProperty(Property);
            if (myPropertyInfo != null)
            {
                myObject[0] = myPropertyInfo.GetValue(control, null);
                myPropertyInfo.SetValue(control, Converter(myPropertyInfo.PropertyType, Value), null);
                myObject[1] = true;
            }
            return myObject;
        }
        /// <summary>
        /// Unlike the string overloads, an unknown property is skipped silently, and any exception
        /// from the set, such as a type mismatch, is written to the console instead of propagating.
        /// </summary>
        internal void Assigner(object control, string Property, object Value)
        {
            try
            {
                PropertyInfo myPropertyInfo = control.GetType().GetProperty(Property);
                if (myPropertyInfo != null)
                {
                    myPropertyInfo.SetValue(control, Value, null);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in assigning property  " + e.ToString());
            }
        }
        /// <summary>
        /// The parser is chosen by exact match on the property type, tested in order; enums are
        /// caught by IsEnum, and any type not listed yields null. Numbers are parsed with the
        /// current culture's format.
        /// </summary>
        private object Converter(Type propertyType, string value)
        {
            object o = null;
            if (propertyType == typeof(Color))
            {
                Color color;
                // Accepts one HTML color (a name or hex form), optionally followed by a comma and
                // an alpha value from 0 to 255; "Red,128" gives red with alpha 128.
                String[] colors = value.Split(",".ToCharArray());
                if (colors.Length == 1)
                {
                    color = ColorTranslator.FromHtml(colors[0]);
                }
                else
                {
                    color = ColorTranslator.FromHtml(colors[0]);
                    color = Color.FromArgb(int.Parse(colors[1]), color);
                }
                o = color;
            }
            else if (propertyType == typeof(bool))
            {
                o = bool.Parse(value);
            }
            else if (propertyType == typeof(string))
            {
                o = value;
            }
            else if (propertyType == typeof(Point))
            {
                String[] pnt = value.Split(",".ToCharArray());
                o = new Point(int.Parse(pnt[0]), int.Parse(pnt[1]));
            }
            else if (propertyType == typeof(Size))
            {
                String[] sz = value.Split(",".ToCharArray());
                o = new Size(int.Parse(sz[0]), int.Parse(sz[1]));
            }
            else if (propertyType == typeof(float))
            {
                o = float.Parse(value);
            }
            else if (propertyType == typeof(double))
            {
                o = double.Parse(value);
            }
            else if (propertyType == typeof(int))
            {
                o = int.Parse(value);
            }
            else if (propertyType == typeof(Cursor))
            {
                CursorConverter cur = new CursorConverter();
                o = cur.ConvertFromString(value);
            }
            else if (propertyType == typeof(Padding))
            {
                // Four parts map to left, top, right and bottom, so "2,4,6,8" sets each side
                // separately; any other count uses only the first number for all four sides.
                String[] pdng = value.Split(",".ToCharArray());
                if (pdng.Length == 4)
                {
                    o = new Padding(int.Parse(pdng[0]), int.Parse(pdng[1]), int.Parse(pdng[2]), int.Parse(pdng[3]));
                }
                else
                {
                    o = new Padding(int.Parse(pdng[0]));
                }
            }
            else if (propertyType == typeof(Image))
            {
                // Image.FromFile keeps the file open for the life of the returned image.
                o = Image.FromFile(value);
            }
            else if (propertyType == typeof(Font))
            {
                FontConverter fc = new FontConverter();
                o = fc.ConvertFromString(value);
            }
            else if (propertyType.IsEnum)
            {
                // Enum.Parse matches names case-sensitively and also accepts numbers or
                // comma-separated flag names.
                o = Enum.Parse(propertyType, value);
            }
            else if (propertyType == typeof(Region))
            {
                // Builds one path from shapes separated by ';', each written as kind-arguments,
                // e.g. "rectangle-0,0,100,50;ellipse-10,10,20,20". Kinds match case-insensitively
                // and unknown ones are skipped; isValid stays false unless at least one shape was
                // added, so a string with no known shape yields null rather than an empty region.
                GraphicsPath gp = new GraphicsPath();
                bool isValid = false;
                String[] Objs = value.Split(";".ToCharArray());
                for (int i = 0; i < Objs.Length; i++)
                {
                    String[] Functn = Objs[i].Split("-".ToCharArray());
                    if (Functn[0].ToLower() == "polygon")
                    {
                        // Polygon, bezier and line take points as "x,y|x,y|..."; bezier uses the
                        // first four points and line the first two.
                        gp.AddPolygon(PointArray(Functn[1]));
                        isValid = true;
                    }
                    else if (Functn[0].ToLower() == "arc")
                    {
                        // Arc and pie need six numbers: x, y, width and height of the bounding
                        // box, then start angle and sweep angle in degrees.
                        float[] Args = FloatArray(Functn[1]);
                        gp.AddArc(Args[0], Args[1], Args[2], Args[3], Args[4], Args[5]);
                        isValid = true;
                    }
                    else if (Functn[0].ToLower() == "pie")
                    {
                        float[] Args = FloatArray(Functn[1]);
                        gp.AddPie(Args[0], Args[1], Args[2], Args[3], Args[4], Args[5]);
                        isValid = true;
                    }
                    else if (Functn[0].ToLower() == "bezier")
                    {
                        Point[] pts = PointArray(Functn[1]);
                        gp.AddBezier(pts[0], pts[1], pts[2], pts[3]);
                        isValid = true;
                    }
                    else if (Functn[0].ToLower() == "closedcurve")
                    {
                        // An optional '*' suffix gives the curve tension, as in
                        // "0,0|50,80|100,0*0.5"; without it the GDI+ default tension applies.
                        String[] p = Functn[1].Split("*".ToCharArray());
                        if (p.Length == 1)
                            gp.AddClosedCurve(PointArray(p[0]));
                        else
                            gp.AddClosedCurve(PointArray(p[0]), float.Parse(p[1]));
                        isValid = true;
                    }
                    else if (Functn[0].ToLower() == "curve")
                    {
                        String[] p = Functn[1].Split("*".ToCharArray());
                        if (p.Length == 1)
                            gp.AddCurve(PointArray(p[0]));
                        else
                            gp.AddCurve(PointArray(p[0]), float.Parse(p[1]));
                        isValid = true;
                    }
                    else if (Functn[0].ToLower() == "ellipse")
                    {
                        // Ellipse and rectangle take x, y, width and height of the bounding box.
                        float[] Args = FloatArray(Functn[1]);
                        gp.AddEllipse(Args[0], Args[1], Args[2], Args[3]);
                        isValid = true;
                    }
                    else if (Functn[0].ToLower() == "line")
                    {
                        Point[] pts = PointArray(Functn[1]);
                        gp.AddLine(pts[0], pts[1]);
                        isValid = true;
                    }
                    else if (Functn[0].ToLower() == "rectangle")
                    {
                        float[] Args = FloatArray(Functn[1]);
                        gp.AddRectangle(new RectangleF(Args[0], Args[1], Args[2], Args[3]));
                        isValid = true;
                    }
                }
                if (isValid)
                {
                    o = new Region(gp);
                }
                else
                    o = null;
            }
            return o;
        }

        private Point[] PointArray(String Data)
        {
            // Splits on '|' between points and ',' within a point, parsing integers, so "1,2|3,4"
            // gives two points; a point with no comma throws.
            String[] pnt = Data.Split("|".ToCharArray());
            Point[] pt = new Point[pnt.Length];
            for (int i = 0; i < pnt.Length; i++)
            {
                String[] p = pnt[i].Split(",".ToCharArray());
                pt[i] = new Point(int.Parse(p[0]), int.Parse(p[1]));
            }
            return pt;
        }

        private float[] FloatArray(String Data)
        {
            // Every comma-separated entry is parsed, so the array length equals the entry count;
            // the shape that reads it decides how many are used.
            String[] numbers = Data.Split(",".ToCharArray());
            float[] floats = new float[numbers.Length];
            for (int i = 0; i < numbers.Length; i++)
            {
                floats[i] = float.Parse(numbers[i]);
            }
            return floats;
        }

        private void PropertyCheck(String ControlType, String PropertyName)
        {

        }
    }
}
