/*
 * xUnit tests drive SiemensTIA through the Program helpers against the default screen file, then
 * check what the logic left in the stub's static collections and in the document's objects and
 * window. Those collections are static and outlive each test, so a test clears the list it checks
 * before acting, or removes its translation after use. Each test opens a fresh logic instance with
 * Program.Open, so Startup always runs first.
 */
using System.Collections.Generic;
using Graphics;
using Graphics.Objects;
using Kernel.AppClient;
using Kernel.Language;
using Kernel.Tag;
using PHIFunctionLibrary.Libs;
using SmartView.CustomLogic;
using SmartView.Example;
using Xunit;

namespace SmartView.Tests
{
    public class SiemensTIATests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test reads its own document, and
        /// Text and Disposed values do not carry over.
        /// </summary>
        private readonly ScreenDocument m_Document = ScreenDocument.Load(Program.ScreenFile);

        /// <summary>
        /// The document returns the interface type, so the object is cast back to GObject to reach
        /// Text and Disposed. A name that is not found gives null.
        /// </summary>
        private GObject Object(string name)
        {
            return (GObject)m_Document.getScriptGraphicObjectByName(name);
        }

        [Fact]
        public void Startup_StartsTheStartupServiceClient()
        {
            RunServiceClientHelper.Started.Clear();
            Program.Open(m_Document);
            Assert.Equal(new[] { "Startup" }, RunServiceClientHelper.Started);
        }

        [Fact]
        public void Button16MouseUp_OpensTheDriverTemplateScreen()
        {
            SVGraphics.Opened.Clear();
            Program.RaiseMouseUp(Program.Open(m_Document), m_Document);
            // The doubled backslash is C# escaping, so the expected screen name holds one
            // backslash.
            Assert.Equal(new[] { "ScrTemplates\\ScrCreateDrvSiemensTIATpl01" }, SVGraphics.Opened);
        }

        [Fact]
        public void Texts_ComeInTheRuntimeLanguage_OrAsDesigned()
        {
            LanguageRuntime.Translations["Siemens TIA Driver"] = "Driver Siemens TIA";
            Program.ShowTexts(Program.Open(m_Document), m_Document);
            // The entry is removed before the asserts, so a failing assert cannot leave it behind
            // for other tests. Label8's text has a translation. Button16's text "Button" has none
            // and so stays as designed.
            LanguageRuntime.Translations.Clear();
            Assert.Equal("Driver Siemens TIA", Object("Label8").Text);
            Assert.Equal("Button", Object("Button16").Text);
            Assert.Equal("TIA", m_Document.Window.Title);
        }

        [Fact]
        public void Dispose_DisposesButton16AndLabel8()
        {
            Program.Open(m_Document).Dispose();
            Assert.True(Object("Button16").Disposed);
            Assert.True(Object("Label8").Disposed);
        }

        [Fact]
        public void ScreenTagValue_IsTheRuntimeValueOfTheTagKeptUnderTheScreenTag()
        {
            SiemensTIA oLogic = Program.Open(m_Document);
            // The test expects the screen tag to resolve through the last segment of the tag path,
            // "Speed" from "Tags/Line1/Speed", joined with the property. A screen tag that was
            // never set gives null.
            ScreenTagItem.Values["Speed.Value"] = 42;
            oLogic.setScreenTag("MyEvent", new ScriptTagWrapper("Tags/Line1/Speed"));
            Assert.Equal(42, oLogic.getScreenTagValue("#MyEvent.Value"));
            Assert.Null(oLogic.getScreenTagValue("#Unknown.Value"));
        }

        [Fact]
        public void ScreenTagHandlers_HearAChangeOnce_AndNoneAfterUnregister()
        {
            SiemensTIA oLogic = Program.Open(m_Document);
            List<string> heard = new List<string>();
            ScreenTagChangingHandler changing = tag => heard.Add("changing " + tag);
            ScreenTagChangedHandler changed = tag => heard.Add("changed " + tag);
            oLogic.RegisterOnScreenTagChanging(changing);
            // Each handler is registered twice, yet the assert expects a single notification for
            // the first change. After unregistering, the change to Level must add nothing.
            oLogic.RegisterOnScreenTagChanging(changing);
            oLogic.RegisterOnScreenTagChanged(changed);
            oLogic.RegisterOnScreenTagChanged(changed);
            oLogic.setScreenTag("MyEvent", new ScriptTagWrapper("Tags/Line1/Speed"));
            oLogic.UnregisterOnScreenTagChanging(changing);
            oLogic.UnregisterOnScreenTagChanged(changed);
            oLogic.setScreenTag("MyEvent", new ScriptTagWrapper("Tags/Line1/Level"));
            Assert.Equal(new[] { "changing MyEvent", "changed MyEvent" }, heard);
        }
    }
}
