using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests
{
    static class Dialogs
    {
        /// <summary>
        /// Runs act while a timer hands each modal dialog it opens to answer (by default the
        /// dialog is closed); returns the texts of the dialogs, one line each.
        /// </summary>
        public static string Answering(Action act, Action<Form> answer = null)
        {
            string seen = "";
            Timer timer = new Timer();
            timer.Interval = 20;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    seen += string.Join(" ", Texts(form)) + "\n";
                    if (answer != null)
                        answer(form);
                    else
                        form.Close();
                }
            };
            timer.Start();
            try { act(); }
            finally { timer.Stop(); }
            return seen;
        }

        static IEnumerable<string> Texts(Control c)
        {
            return new[] { c.Text }.Concat(c.Controls.Cast<Control>().SelectMany(Texts));
        }
    }
}
