/*
 * Builds a small window with a button, a label, a text box inside a panel, a theme picker and a
 * remove button, then hands the form to a Themer and fills the picker with the names of the themes
 * it reports. Choosing an entry applies the theme at the same index, and the remove button calls
 * RemoveTheme.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JaldeTro.UIApplier;

namespace Example
{
    // The caller's part: build a form, theme it from theme.xml, let the user switch or remove the theme.
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "JaldeTro.UIApplier example";
            form.Size = new Size(320, 240);

            Button button = new Button();
            button.Text = "Button";
            button.Location = new Point(10, 10);
            Label label = new Label();
            label.Text = "Label";
            label.Location = new Point(100, 15);
            Panel panel = new Panel();
            panel.Location = new Point(10, 45);
            panel.Size = new Size(280, 40);
            TextBox textBox = new TextBox();
            textBox.Text = "TextBox in a Panel";
            textBox.Location = new Point(5, 8);
            textBox.Width = 200;
            panel.Controls.Add(textBox);
            ComboBox themes = new ComboBox();
            themes.DropDownStyle = ComboBoxStyle.DropDownList;
            themes.Location = new Point(10, 100);
            Button remove = new Button();
            remove.Text = "Remove theme";
            remove.Location = new Point(10, 135);
            remove.Width = 120;
            form.Controls.Add(button);
            form.Controls.Add(label);
            form.Controls.Add(panel);
            form.Controls.Add(themes);
            form.Controls.Add(remove);

            Themer themer = new Themer(form);
            // Names go into the picker in the order of list, so SelectedIndex points at the
            // matching MyTheme.
            MyTheme[] list = themer.getThemes;
            for (int i = 0; i < list.Length; i++)
                themes.Items.Add(list[i].Name);
            // The handlers capture list and themer, so both stay in use for as long as the form
            // raises events.
            themes.SelectedIndexChanged += delegate { themer.ApplyTheme(list[themes.SelectedIndex]); };
            remove.Click += delegate { themer.RemoveTheme(); };

            // Run blocks on the message loop until the form is closed.
            Application.Run(form);
        }
    }
}
