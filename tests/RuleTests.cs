/*
 * Checks how Themer turns theme XML into property values on a real Form and its controls, and
 * which entries it passes over. Each test writes XML beside the test assembly with
 * ThemerTests.Write, builds controls, gives the form and path to the Themer constructor and
 * asserts on the controls, so the constructor is expected to apply the first theme by itself.
 * Events are fired through ThemerTests.Raise. The double-registration case runs through
 * ThemerTests.InFreshDomain, so no static state from other tests in this domain reaches it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using JaldeTro.UIApplier;
using Xunit;

namespace JaldeTro.UIApplier.Tests
{
    // The rules, branches and checks that Themer rests on.
    public class RuleTests
    {
        [Fact]
        public void ConvertsEachKindOfValue()
        {
            // A real 2x3 PNG is written first so the BackgroundImage entry names an existing file;
            // the size assertion then shows the image was loaded from that path.
            string image = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "back.png");
            using (Bitmap bitmap = new Bitmap(2, 3))
                bitmap.Save(image, ImageFormat.Png);
            // The XML covers each value form the test expects to parse: a color name, #rrggbb hex,
            // "name,alpha", a double, ints, an enum name, a bool, a font string, one- and
            // four-number Padding, "x,y" pairs, a file path, and a Region made of shapes split by
            // ';' whose polygon points are split by '|'.
            string path = ThemerTests.Write("convert.xml",
                "<Themes><Theme>" +
                "<System.Windows.Forms.Form><BackColor>Blue</BackColor><Text>Themed</Text><Opacity>0.5</Opacity>" +
                "<Padding>3</Padding><BackgroundImage>" + image + "</BackgroundImage></System.Windows.Forms.Form>" +
                "<System.Windows.Forms.Button><BackColor>#102030</BackColor><Location>10,20</Location><Size>80,30</Size>" +
                "<TabIndex>7</TabIndex><FlatStyle>Flat</FlatStyle><Padding>1,2,3,4</Padding></System.Windows.Forms.Button>" +
                "<System.Windows.Forms.Label><BackColor>Red,128</BackColor><Enabled>false</Enabled>" +
                "<Font>Arial, 12pt</Font></System.Windows.Forms.Label>" +
                "<System.Windows.Forms.Panel><Region>ellipse-0,0,10,10;rectangle-20,0,10,10;polygon-0,20|10,20|5,30" +
                "</Region></System.Windows.Forms.Panel>" +
                "</Theme></Themes>");
            using (Form form = new Form())
            {
                Button button = new Button();
                Label label = new Label();
                Panel panel = new Panel();
                form.Controls.Add(button);
                form.Controls.Add(label);
                form.Controls.Add(panel);

                // The Themer is not kept, because the assertions rely only on what the constructor
                // set.
                new Themer(form, path);

                // Colors are compared through ToArgb because a named color and one built from
                // numbers are not equal as Color values even when their channels match.
                Assert.Equal(Color.Blue.ToArgb(), form.BackColor.ToArgb());
                Assert.Equal("Themed", form.Text);
                Assert.Equal(0.5, form.Opacity);
                Assert.Equal(new Padding(3), form.Padding);
                Assert.Equal(new Size(2, 3), form.BackgroundImage.Size);
                Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), button.BackColor.ToArgb());
                Assert.Equal(new Point(10, 20), button.Location);
                Assert.Equal(new Size(80, 30), button.Size);
                Assert.Equal(7, button.TabIndex);
                Assert.Equal(FlatStyle.Flat, button.FlatStyle);
                Assert.Equal(new Padding(1, 2, 3, 4), button.Padding);
                // "Red,128" is expected to give red with alpha 128.
                Assert.Equal(Color.FromArgb(128, Color.Red).ToArgb(), label.BackColor.ToArgb());
                Assert.False(label.Enabled);
                Assert.Equal(12f, label.Font.Size);
                // The points trace the shapes: (5,5) is the ellipse centre, (25,5) lies in the
                // rectangle spanning x 20 to 30, (5,22) lies in the triangle with its base at y 20
                // from x 0 to 10, and (15,5) falls in the gap between ellipse and rectangle, so
                // the region is their union.
                Assert.True(panel.Region.IsVisible(5, 5));
                Assert.True(panel.Region.IsVisible(25, 5));
                Assert.True(panel.Region.IsVisible(5, 22));
                Assert.False(panel.Region.IsVisible(15, 5));
            }
        }

        [Fact]
        public void ReadsEventsAndThemesWithoutMetadata()
        {
            // The first theme has a Name and two Event blocks, the second with no name attribute;
            // the second theme has no Name element.
            string path = ThemerTests.Write("reader.xml",
                "<Themes>" +
                "<Theme><Name>Full</Name><System.Windows.Forms.Button><Text>Themed</Text>" +
                "<Event name=\"Click\"><BackColor>Yellow</BackColor><Text>Clicked</Text></Event>" +
                "<Event><Text>Ignored</Text></Event>" +
                "</System.Windows.Forms.Button></Theme>" +
                "<Theme><System.Windows.Forms.Button><Text>Bare</Text></System.Windows.Forms.Button></Theme>" +
                "</Themes>");
            using (Form form = new Form())
            {
                Button button = new Button();
                form.Controls.Add(button);
                Themer themer = new Themer(form, path);

                // Text is Themed rather than Ignored, so the Event block without a name is not
                // applied at load.
                Assert.Equal("Themed", button.Text);
                // Raising OnClick runs the Click block, and both properties inside it change.
                ThemerTests.Raise(button, "OnClick");
                Assert.Equal(Color.Yellow.ToArgb(), button.BackColor.ToArgb());
                Assert.Equal("Clicked", button.Text);

                // A theme lacking a Name element still loads, with a null Name, and can be applied
                // by passing its MyTheme.
                Assert.Null(themer.getThemes[1].Name);
                themer.ApplyTheme(themer.getThemes[1]);
                Assert.Equal("Bare", button.Text);
            }
        }

        /// <summary>
        /// Universal padding is expected on a Label that has no entry of its own, a property Button
        /// lacks must be passed over without losing the Text after it, and the second theme sets
        /// only the Form color.
        /// </summary>
        const string SkipThemes =
            "<Themes>" +
            "<Theme><Universal><Padding>3</Padding></Universal>" +
            "<System.Windows.Forms.Form><BackColor>Blue</BackColor></System.Windows.Forms.Form>" +
            "<System.Windows.Forms.Button><NoSuchProperty>1</NoSuchProperty><Text>B</Text></System.Windows.Forms.Button>" +
            "</Theme>" +
            "<Theme><System.Windows.Forms.Form><BackColor>Green</BackColor></System.Windows.Forms.Form></Theme>" +
            "</Themes>";

        // In a fresh AppDomain no slot of a dropped form is free, so a second registration would come last.
        static void AddTwiceThenRemove()
        {
            using (Form form = new Form())
            {
                // original is read before Themer turns the form Blue, so it is the color
                // RemoveTheme must restore even though the form was registered twice.
                Color original = form.BackColor;
                Themer themer = new Themer(form, ThemerTests.Write("twice.xml", SkipThemes));
                themer.AddForm(form);
                themer.RemoveTheme();
                // The bool goes back through SetData because a CrossAppDomainDelegate returns
                // nothing and runs in the other domain.
                AppDomain.CurrentDomain.SetData("result", form.BackColor == original);
            }
        }

        [Fact]
        public void SkipsWhatDoesNotApply()
        {
            // Assert.Equal with true is used because InFreshDomain returns object, not bool.
            Assert.Equal(true, ThemerTests.InFreshDomain(AddTwiceThenRemove));

            using (Form form = new Form())
            using (Form first = new Form())
            using (Form second = new Form())
            {
                Button button = new Button();
                Label label = new Label();
                label.Text = "L";
                form.Controls.Add(button);
                form.Controls.Add(label);
                Themer themer = new Themer(form, ThemerTests.Write("skip.xml", SkipThemes));
                themer.AddForm(first);
                themer.AddForm(second);

                // B shows NoSuchProperty was skipped, L shows the Label keeps its own text, and
                // padding 3 comes from Universal.
                Assert.Equal("B", button.Text);
                Assert.Equal("L", label.Text);
                Assert.Equal(new Padding(3), label.Padding);

                // Disposing first before switching shows a disposed form is passed over: it stays
                // Blue from the first theme while the main form turns Green.
                first.Dispose();
                themer.ApplyTheme(themer.getThemes[1]);
                Assert.Equal(Color.Green.ToArgb(), form.BackColor.ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), first.BackColor.ToArgb());

                // Likewise, once second is disposed, RemoveTheme leaves it Green from the second
                // theme instead of restoring it.
                second.Dispose();
                themer.RemoveTheme();
                Assert.Equal(Color.Green.ToArgb(), second.BackColor.ToArgb());
            }
        }
    }
}
