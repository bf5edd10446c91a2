// Stand-in for the SumatraPDF viewer, a host program that is not here: McScanner's Help menu
// starts "SumatraPDF.exe <document>". It opens a window naming the document it was given and the
// number of pages the PDF holds; it renders nothing.
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

static class SumatraPDF
{
    [STAThread]
    static void Main(string[] args)
    {
        string file = args.Length > 0 ? args[0] : "";
        string text = "Không có tài liệu";
        if (File.Exists(file))
        {
            string pdf = File.ReadAllText(file);
            int pages = Regex.Matches(pdf, @"/Type\s*/Page\b").Count;
            text = Path.GetFileName(file) + "\r\n" + pages + " trang";
        }
        Form form = new Form();
        form.Text = "SumatraPDF - " + Path.GetFileName(file);
        Label label = new Label();
        label.Dock = DockStyle.Fill;
        label.Text = text;
        form.Controls.Add(label);
        Application.Run(form);
    }
}
