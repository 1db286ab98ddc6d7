using System.Windows.Forms;

namespace JaldeTro.UIApplier
{
    /// <summary>
    /// Public entry point. Every instance shares Controller's static state, so a change made
    /// through one instance affects all of them.
    /// </summary>
    public class Themer
    {
        /// <summary>
        /// Memakai Xml secara Default jika tidak di menginisialisasi fileName.
        /// </summary>
        public Themer()
        {
            if (!Controller.IsXmlLoaded)
                Controller.ResetThemes();
        }
        /// <summary>
        /// Mengaplikasikan pada Form secara langsung.
        /// </summary>
        /// <param name="form"></param>
        public Themer(Form form)
        {
            // The first use loads the file and applies Themes[0]. A file that yields no theme
            // makes that index throw.
            if (!Controller.IsXmlLoaded) {
                Controller.ResetThemes();
                Controller.AddForm(form);
                Controller.CurrentTheme = Controller.Themes[0];
                Controller.ApplyTheme();
            }
            else
                Controller.AddForm(form);
        }
        /// <summary>
        /// Menginisialisasi file XML yang ingin di gunakan dan
        /// secara langsung mengaplikasikan theme-nya pada Form tersebut.
        /// </summary>
        /// <param name="form"></param>
        /// <param name="xmlFileName"></param>
        public Themer(Form form, string xmlFileName) {
            // The old theme is removed before switching files. Forms then hold their original
            // values when the new theme records them.
            if (Controller.CurrentTheme != null)
                Controller.RemoveTheme();
            Controller.FileName = xmlFileName;
            Controller.ResetThemes();
            Controller.AddForm(form);
            Controller.CurrentTheme = Controller.Themes[0];
            Controller.ApplyTheme();
        }
        /// <summary>
        /// Mengganti file-nya
        /// </summary>
        /// <param name="xmlFileName"></param>
        public void SetXmlFile(string xmlFileName)
        {
            if (Controller.CurrentTheme != null)
                Controller.RemoveTheme();
            Controller.FileName = xmlFileName;
            Controller.ResetThemes();
            // Forms stay unthemed until ApplyTheme is called.
            Controller.CurrentTheme = null;
        }
        /// <summary>
        /// Untuk mendapatkan daftar theme dari Controller.
        /// Nantinya bisa digunakan untuk menginfokan pada user
        /// theme mana yang diinginkan.
        /// </summary>
        public MyTheme[] getThemes
        {
            get { return Controller.Themes; }
        }
        /// <summary>
        /// Memasukkan Form yang ingin di-Theme
        /// </summary>
        /// <param name="form"></param>
        public void AddForm(Form form)
        {
            Controller.AddForm(form);
        }
        /// <summary>
        /// Mengaplikasikan theme ke Form
        /// </summary>
        /// <param name="theme"></param>
        public void ApplyTheme(MyTheme theme)
        {
            Controller.CurrentTheme = theme;
            Controller.ApplyTheme();
        }
        /// <summary>
        /// Mengembalikan/mereveret theme Form ke setting sebelumnya.
        /// </summary>
        public void RemoveTheme()
        {
            Controller.RemoveTheme();
        }
        /// <summary>
        /// Memulai memuat kembali xml.
        /// </summary>
        public void ReloadThemes()
        {
            // CurrentTheme keeps its old object. Pass a theme from the new list to ApplyTheme to
            // use it.
            Controller.ResetThemes();
        }
    }
}
