/*
 * Reads display settings and named line lists from version.ini in the application's startup
 * folder, and collects the innermost controls of a form. One shared instance is made on the first
 * call to S(). Its constructor reads the [DPI] section, so defDPI holds the file's value before
 * any caller uses the instance. GetVersion scans for a section header and gathers lines up to the
 * next marker. FindAllControls walks a control tree recursively.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;



namespace IEC1107C_4P
{
    public class SFclass
    {
        public static SFclass S()
        {
            if (_this == null)
            {
                _this = new SFclass();
            }
            return _this;

        }

        /// <summary>
        /// Starts at 96, and the constructor replaces it with the first line under [DPI].
        /// </summary>
        public float defDPI = 96;
        private SFclass()
        {
            GetVersion("DPI");
        }
        /// <summary>
        /// Sections end at fixed markers: [DPI] at [1P], [1P] at [2P], [2P] at [4P], and [4P] at a
        /// line reading "end". Any other type returns an empty list. For "DPI", the value line
        /// itself is the first entry, so "120" sets defDPI to 120 and also appears in the result.
        /// </summary>
        public List<string> GetVersion(string type)
        {
            List<string> result = new List<string>();
            string startup = Application.StartupPath;
            StreamReader sr = new StreamReader(startup + "\\version.ini");
            string line = sr.ReadLine();
            result.Clear();
            if (type == "DPI")
            {
                while (line != "[DPI]")
                    line = sr.ReadLine();
                line = sr.ReadLine();
                defDPI = (float)Convert.ToDouble(line);
                while (line != "[1P]")
                {
                    result.Add(line);
                    line = sr.ReadLine();
                }
            }
            else if (type == "1P")
            {
                while (line != "[1P]")
                    line = sr.ReadLine();
                line = sr.ReadLine();
                while (line != "[2P]")
                {
                    result.Add(line);
                    line = sr.ReadLine();
                }
            }

            else if (type == "2P")
            {
                while (line != "[2P]")
                    line = sr.ReadLine();
                line = sr.ReadLine();
                while (line != "[4P]")
                {
                    result.Add(line);
                    line = sr.ReadLine();
                }
            }

            else if (type == "4P")
            {
                while (line != "[4P]")
                    line = sr.ReadLine();
                line = sr.ReadLine();
                while (line != "end")
                {
                    result.Add(line);
                    line = sr.ReadLine();
                }


            }
            sr.Close();
            return result;
        }
        public List<Control> FindAllControls(Control container)
        {

            List<Control> results = new List<Control>();

            FindAllControls(container, results);

            return results;

        }



        private void FindAllControls(Control container, IList<Control> ctrlList)

        {

            foreach (Control c in container.Controls)

            {

                // Only controls without children are collected. Containers such as panels are
                // searched but never returned themselves.
                if (c.Controls.Count == 0)

                    ctrlList.Add(c);

                else

                    FindAllControls(c, ctrlList);

            }



        }

        static SFclass _this = null;
    }
}
