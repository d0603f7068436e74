// Example: does the SmartView runtime's part for the screen SiemensTIA, which the runtime would host.
using System;
using System.IO;
using Graphics;
using Graphics.Objects;
using Kernel.AppClient;
using Kernel.Language;
using PHIFunctionLibrary.Libs;
using SmartView.CustomLogic;

namespace SmartView.Example
{
    public static class Program
    {
        /// <summary>
        /// Resolved against AppContext.BaseDirectory rather than the working directory, so the
        /// screen file is found beside the built program; the tests load the same path.
        /// </summary>
        public static readonly string ScreenFile = Path.Combine(AppContext.BaseDirectory, "Math", "SiemensTIA.xml");

        public static int Main(string[] args)
        {
            // The first argument, if given, replaces the default screen file.
            ScreenDocument oDocument = ScreenDocument.Load(args.Length > 0 ? args[0] : ScreenFile);
            // An optional second argument names a file of lines such as "Siemens TIA Driver=Driver
            // Siemens TIA". It fills the translations before the logic is opened, so that
            // ShowTexts already sees them.
            if (args.Length > 1)
            {
                foreach (string strLine in File.ReadAllLines(args[1]))
                {
                    int iEquals = strLine.IndexOf('=');
                    // Lines without '=' and lines starting with '=' give iEquals of -1 or 0 and
                    // are skipped. Only the first '=' splits the line, so a value may itself
                    // contain '='.
                    if (iEquals > 0)
                        LanguageRuntime.Translations[strLine.Substring(0, iEquals)] = strLine.Substring(iEquals + 1);
                }
            }
            SiemensTIA oLogic = Open(oDocument);
            Console.WriteLine("Service clients started: " + string.Join(", ", RunServiceClientHelper.Started));
            // Texts are filled in before they are printed. MouseUp handlers run only afterwards,
            // and disposal comes last, so the final loop shows each object's Disposed flag after
            // Dispose.
            ShowTexts(oLogic, oDocument);
            Console.WriteLine("Title: " + oDocument.Window.Title);
            foreach (GObject oObject in oDocument.Objects)
                Console.WriteLine(oObject.Name + " shows: " + oObject.Text);
            RaiseMouseUp(oLogic, oDocument);
            Console.WriteLine("Screens opened: " + string.Join(", ", SVGraphics.Opened));
            oLogic.Dispose();
            foreach (GObject oObject in oDocument.Objects)
                Console.WriteLine(oObject.Name + (oObject.Disposed ? " disposed" : " not disposed"));
            return 0;
        }

        /// <summary>Opens the screen: hands the logic its document and calls Startup.</summary>
        public static SiemensTIA Open(ScreenDocument document)
        {
            SiemensTIA oLogic = new SiemensTIA();
            oLogic.Document = document;
            // Startup gets the window of the same document that the logic was handed, so both
            // refer to one screen.
            oLogic.Startup(document.Window);
            return oLogic;
        }

        /// <summary>Evaluates each dynamic text that the screen file binds, and shows it.</summary>
        public static void ShowTexts(SiemensTIA logic, ScreenDocument document)
        {
            foreach (GObject oObject in document.Objects)
                oObject.Text = Evaluate(logic, oObject.TextId);
            document.Window.Title = Evaluate(logic, document.TitleId);
        }

        /// <summary>Raises MouseUp on each object whose screen file names a handler.</summary>
        public static void RaiseMouseUp(SiemensTIA logic, ScreenDocument document)
        {
            foreach (GObject oObject in document.Objects)
            {
                // MouseUp is null when the element has no MouseUp attribute, so such objects are
                // skipped. Otherwise it holds the name of a public SiemensTIA method, which is
                // called with the object as its single argument.
                if (oObject.MouseUp != null)
                    typeof(SiemensTIA).GetMethod(oObject.MouseUp).Invoke(logic, new object[] { oObject });
            }
        }

        private static string Evaluate(SiemensTIA logic, string id)
        {
            // For an id such as "X", GetTagsX is called with no arguments. Its result is then
            // passed to Func____X, and Convert.ToString turns that method's result into the shown
            // text, giving an empty string for null.
            object oTags = typeof(SiemensTIA).GetMethod("GetTags" + id).Invoke(logic, null);
            return Convert.ToString(typeof(SiemensTIA).GetMethod("Func____" + id).Invoke(logic, new object[] { oTags }));
        }
    }
}
