/*
 * Drives Themer as a program would: construct it on a form with a theme file, then list, reload,
 * switch, extend to more forms and controls, fire events and remove the theme, asserting on
 * control properties after each step. The helpers, also used by RuleTests, write XML beside the
 * test assembly, call a control's protected On-method by reflection, and run a delegate in a
 * throwaway AppDomain, returning what it stored under "result". Parallel test runs are off for the
 * whole assembly, so these tests and RuleTests run one at a time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using JaldeTro.UIApplier;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JaldeTro.UIApplier.Tests
{
    // What a program does with Themer, each through Themer as the program calls it.
    public class ThemerTests
    {
        /// <summary>
        /// Theme A sets the Form, a Button and a Click block; B has no Form entry, so applying B
        /// after A is expected to give the form back its own BackColor instead of keeping Blue.
        /// </summary>
        const string TwoThemes =
            "<Themes>" +
            "<Theme><Name>A</Name><Version>1.0</Version><Author>Me</Author><Description>First</Description>" +
            "<Universal><Padding>3</Padding></Universal>" +
            "<System.Windows.Forms.Form><BackColor>Blue</BackColor></System.Windows.Forms.Form>" +
            "<System.Windows.Forms.Button><BackColor>Green</BackColor>" +
            "<Event name=\"Click\"><BackColor>Yellow</BackColor></Event></System.Windows.Forms.Button>" +
            "</Theme>" +
            "<Theme><Name>B</Name><Version>2.0</Version><Author>You</Author><Description>Second</Description>" +
            "<Universal><Padding>5</Padding></Universal>" +
            "<System.Windows.Forms.Button><BackColor>Pink</BackColor></System.Windows.Forms.Button>" +
            "</Theme>" +
            "</Themes>";

        /// <summary>
        /// Overwrites any earlier file of the same name and returns its full path for Themer to
        /// read.
        /// </summary>
        internal static string Write(string name, string xml)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>
        /// On-methods such as OnClick are protected, so they are found with a NonPublic instance
        /// lookup and invoked with EventArgs.Empty; a misspelled name makes GetMethod return null
        /// and the Invoke line throw.
        /// </summary>
        internal static void Raise(Control control, string method)
        {
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// The new domain copies the current setup so it resolves the same assemblies and base
        /// directory; the value stored under "result" is read back before Unload in finally
        /// discards the domain, which also happens when the callback throws.
        /// </summary>
        internal static object InFreshDomain(CrossAppDomainDelegate callback)
        {
            AppDomain domain = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(callback);
                return domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// The parameterless Themer loads the default theme file; "2 Dark" means two themes, the
        /// first named Dark.
        /// </summary>
        static void ListDefaultThemes()
        {
            MyTheme[] themes = new Themer().getThemes;
            AppDomain.CurrentDomain.SetData("result", themes.Length + " " + themes[0].Name);
        }

        /// <summary>
        /// ToArgb gives an int, which crosses the domain boundary as a plain value.
        /// </summary>
        static void ThemeWithDefaultFile()
        {
            using (Form form = new Form())
            {
                new Themer(form);
                AppDomain.CurrentDomain.SetData("result", form.BackColor.ToArgb());
            }
        }

        [Fact]
        public void LoadsAndListsThemes()
        {
            // Default-file checks run in fresh domains so no static state left by other tests in
            // this domain affects them.
            Assert.Equal("2 Dark", InFreshDomain(ListDefaultThemes));

            using (Form form = new Form())
            {
                Themer themer = new Themer(form, Write("list.xml", TwoThemes));
                MyTheme[] themes = themer.getThemes;
                Assert.Equal(2, themes.Length);
                Assert.Equal("A", themes[0].Name);
                Assert.Equal("1.0", themes[0].Version);
                Assert.Equal("Me", themes[0].Author);
                Assert.Equal("Second", themes[1].Description);

                string other = Write("other.xml", "<Themes><Theme><Name>C</Name></Theme></Themes>");
                // SetXmlFile swaps in another file and its themes replace the list; ReloadThemes
                // rereads the current file, so rewriting other.xml and reloading yields D.
                themer.SetXmlFile(other);
                Assert.Equal("C", themer.getThemes[0].Name);

                Write("other.xml", "<Themes><Theme><Name>D</Name></Theme></Themes>");
                themer.ReloadThemes();
                Assert.Equal("D", themer.getThemes[0].Name);
            }
        }

        [Fact]
        public void ThemesFormAndItsControls()
        {
            // The default file's first theme is expected to set the form to #202020.
            Assert.Equal(ColorTranslator.FromHtml("#202020").ToArgb(), InFreshDomain(ThemeWithDefaultFile));

            using (Form form = new Form())
            {
                Button button = new Button();
                Panel panel = new Panel();
                Button nested = new Button();
                panel.Controls.Add(nested);
                form.Controls.Add(button);
                form.Controls.Add(panel);

                // Universal padding reaches the form and the panel, and the Button entry reaches a
                // button nested in the panel, so controls below the top level are themed too.
                new Themer(form, Write("form.xml", TwoThemes));

                Assert.Equal(Color.Blue.ToArgb(), form.BackColor.ToArgb());
                Assert.Equal(3, form.Padding.All);
                Assert.Equal(3, panel.Padding.All);
                Assert.Equal(Color.Green.ToArgb(), button.BackColor.ToArgb());
                Assert.Equal(Color.Green.ToArgb(), nested.BackColor.ToArgb());
            }
        }

        [Fact]
        public void ThemesLaterFormsAndControls()
        {
            using (Form first = new Form())
            using (Form second = new Form())
            {
                // second joins through AddForm and the button is added after construction; both
                // are expected themed without another ApplyTheme call.
                Themer themer = new Themer(first, Write("later.xml", TwoThemes));
                themer.AddForm(second);
                Button button = new Button();
                first.Controls.Add(button);

                Assert.Equal(Color.Blue.ToArgb(), second.BackColor.ToArgb());
                Assert.Equal(Color.Green.ToArgb(), button.BackColor.ToArgb());
            }
        }

        [Fact]
        public void SwitchesTheme()
        {
            using (Form form = new Form())
            {
                Button button = new Button();
                form.Controls.Add(button);
                // original is captured before theming; B has no Form entry, so switching to it is
                // expected to undo A's Blue.
                Color original = form.BackColor;
                Themer themer = new Themer(form, Write("switch.xml", TwoThemes));

                themer.ApplyTheme(themer.getThemes[1]);

                Assert.Equal(original, form.BackColor);
                Assert.Equal(5, form.Padding.All);
                Assert.Equal(Color.Pink.ToArgb(), button.BackColor.ToArgb());
            }
        }

        [Fact]
        public void SetsPropertiesOnEvent()
        {
            using (Form form = new Form())
            {
                Button button = new Button();
                form.Controls.Add(button);
                new Themer(form, Write("event.xml", TwoThemes));

                // The button is Green after construction; only the Click block turns it Yellow.
                Raise(button, "OnClick");

                Assert.Equal(Color.Yellow.ToArgb(), button.BackColor.ToArgb());
            }
        }

        [Fact]
        public void RemovesTheme()
        {
            using (Form form = new Form())
            {
                Button button = new Button();
                form.Controls.Add(button);
                // Values are captured before the Themer exists; after RemoveTheme, even a Click
                // must not bring back the event block's Yellow.
                Color formColor = form.BackColor;
                Color buttonColor = button.BackColor;
                Padding padding = button.Padding;
                Themer themer = new Themer(form, Write("remove.xml", TwoThemes));

                themer.RemoveTheme();
                Raise(button, "OnClick");

                Assert.Equal(formColor, form.BackColor);
                Assert.Equal(buttonColor, button.BackColor);
                Assert.Equal(padding, button.Padding);
            }
        }
    }
}
