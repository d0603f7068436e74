// Stand-in for the SmartView runtime's script API (Kernel.*, Graphics.*, LanguageEditor, PHIFunctionLibrary).
// The runtime can't be had here: these are only the types and members that the screen logic uses,
// each keeping in memory what the runtime would act on, so that the logic can run and be checked.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Graphics.Objects;
using Kernel.Logic;

namespace Kernel.Alarm { }
namespace Kernel.Util { }
namespace Kernel.AppClient.WebDispatcher { }
namespace Graphics.Editor { }
namespace Graphics.Printing { }
namespace Graphics.Objects.ScriptObjects { }
namespace LanguageEditor { }

namespace Kernel.Logic
{
    public interface ILogicalUnit
    {
    }

    public interface IDocumentLogic
    {
        Graphics.IGDocumentWrapper Document { set; }
    }
}

namespace Kernel.Tag
{
    public interface ITagProperty
    {
    }

    public delegate void ScreenTagChangingHandler(string screenTag);

    public delegate void ScreenTagChangedHandler(string screenTag);

    public class ScriptTagWrapper
    {
        /// <summary>The tag's path, such as "Tags/Line1/Speed".</summary>
        public string _Name;

        public ScriptTagWrapper(string name)
        {
            _Name = name;
        }
    }

    public static class ScreenTagItem
    {
        /// <summary>The runtime's current values, by "Tag.Property".</summary>
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public static object NormalizeRuntimeCall(string call)
        {
            object oValue;
            return Values.TryGetValue(call, out oValue) ? oValue : null;
        }
    }
}

namespace Kernel.Language
{
    public static class LanguageRuntime
    {
        /// <summary>The runtime language's texts, by design text.</summary>
        public static readonly Dictionary<string, string> Translations = new Dictionary<string, string>();

        public static string GetValue(string text)
        {
            string strValue;
            return Translations.TryGetValue(text, out strValue) ? strValue : text;
        }
    }
}

namespace Kernel.AppClient
{
    public static class RunServiceClientHelper
    {
        public static readonly List<string> Started = new List<string>();

        public static void RunServiceClient(string name)
        {
            Started.Add(name);
        }
    }
}

namespace PHIFunctionLibrary.Libs
{
    public static class SVGraphics
    {
        public static readonly List<string> Opened = new List<string>();

        public static void Open(string screen)
        {
            Opened.Add(screen);
        }
    }
}

namespace Graphics.Objects
{
    public interface IAbstractGObject : IDisposable
    {
    }

    public interface IButton : IAbstractGObject
    {
    }

    public interface ILabel : IAbstractGObject
    {
    }

    /// <summary>An object of the screen file, with the dynamic text and the MouseUp handler that the file names.</summary>
    public class GObject : IAbstractGObject, ILogicalUnit
    {
        public string Name;
        public string TextId;
        public string MouseUp;
        public string Text;
        public bool Disposed;

        public void Dispose()
        {
            Disposed = true;
        }
    }

    public class Button : GObject, IButton
    {
    }

    public class Label : GObject, ILabel
    {
    }
}

namespace Graphics
{
    public interface IGWindow
    {
        double Width { get; set; }
        double Height { get; set; }
        double Left { get; set; }
        double Top { get; set; }
        string Title { get; set; }
        void Maximize();
        void Minimize();
        void Restore();
        void Close();
        void Print(string title);
    }

    public interface IGDocumentWrapper
    {
        IGWindow getWindow();
        IAbstractGObject getScriptGraphicObjectByName(string name);
    }

    public class GWindow : IGWindow, ILogicalUnit
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public string Title { get; set; }
        public string State = "Normal";
        public string PrintedTitle;

        public void Maximize()
        {
            State = "Maximized";
        }

        public void Minimize()
        {
            State = "Minimized";
        }

        public void Restore()
        {
            State = "Normal";
        }

        public void Close()
        {
            State = "Closed";
        }

        public void Print(string title)
        {
            PrintedTitle = title;
        }
    }

    /// <summary>A screen read from its screen file: the window, its title's dynamic text and its objects.</summary>
    public class ScreenDocument : IGDocumentWrapper
    {
        public readonly GWindow Window = new GWindow();
        public readonly List<GObject> Objects = new List<GObject>();
        public string TitleId;

        public static ScreenDocument Load(string path)
        {
            XElement oScreen = XElement.Load(path);
            ScreenDocument oDocument = new ScreenDocument();
            oDocument.TitleId = (string)oScreen.Attribute("Title");
            foreach (XElement oElement in oScreen.Elements())
            {
                GObject oObject = oElement.Name == "Button" ? new Button() : new Label();
                oObject.Name = (string)oElement.Attribute("Name");
                oObject.TextId = (string)oElement.Attribute("Text");
                oObject.MouseUp = (string)oElement.Attribute("MouseUp");
                oDocument.Objects.Add(oObject);
            }
            return oDocument;
        }

        public IGWindow getWindow()
        {
            return Window;
        }

        public IAbstractGObject getScriptGraphicObjectByName(string name)
        {
            return Objects.Find(o => o.Name == name);
        }
    }
}
