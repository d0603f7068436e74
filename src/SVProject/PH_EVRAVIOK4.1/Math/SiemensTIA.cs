/*
 * Script logic for one screen document. When the host sets Document, the class caches the window
 * and looks up two graphic objects by name, and the static window members forward to that cached
 * window. Screen tags live in a per-instance dictionary: setScreenTag raises ScreenTagChanging,
 * stores the tag, then raises ScreenTagChanged, and getScreenTagValue turns a '#' expression into
 * a runtime name through that dictionary. Generated functions return localized text with empty tag
 * lists, a button release opens another screen, Startup runs a service client call, and Dispose
 * releases the objects and clears the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel;
using Kernel.Alarm;
using Kernel.Language;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Util;
using Kernel.AppClient;
using Graphics;
using Graphics.Editor;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient.WebDispatcher;
using LanguageEditor;
using Graphics.Printing;
using PHIFunctionLibrary.Libs;

namespace SmartView.CustomLogic
{
    public class SiemensTIA : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance: the most recent Document setter replaces it
        /// and any instance's Dispose nulls it for all. The window members below throw
        /// NullReferenceException if called before Document is set or after Dispose.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb;
        private IButton m_Button16;
        private ILabel m_Label8;
        /// <summary>
        /// Keyed by variable name without the '#' prefix; setting the same name again overwrites
        /// the earlier wrapper.
        /// </summary>
        private Dictionary<string, ScriptTagWrapper> m_ScreenTags = new Dictionary<string, ScriptTagWrapper>();
        #region IDocumentLogic Members

        public IGDocumentWrapper Document
	    {
            set
            {
                m_oWindow = value.getWindow();
		        // A null lookup result casts to null, which Dispose checks for; an object of
		        // another type under this name makes the cast throw InvalidCastException.
		        m_Button16 = (IButton)value.getScriptGraphicObjectByName("Button16");
                m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
            }
	    }
        
	    #endregion
	
	    #region IGWindow Interface Members

	    private static IGWindow Window
	    {
		    get
		    {
			    return m_oWindow;
		    }
	    }

	    /// <summary>
	    /// Width, Height, Left, Top and Title read and write the cached static window directly, so
	    /// they act on whichever document set it last.
	    /// </summary>
	    private static double Width
	    {
		    get
		    {
			    return m_oWindow.Width;
		    }
		    set
		    {
				m_oWindow.Width = value;
		    }
	    }

	    private static double Height
	    {
		    get
		    {
			    return m_oWindow.Height;
		    }
		    set
		    {
			    m_oWindow.Height = value;
		    }
	    }

	    private static double Left
	    {
		    get
		    {
			    return m_oWindow.Left;
		    }
		    set
		    {
			    m_oWindow.Left = value;
		    }
	    }

	    private static double Top
	    {
		    get
		    {
			    return m_oWindow.Top;
		    }
		    set
		    {
			    m_oWindow.Top = value;
		    }
	    }

	    private static string Title
	    {
		    get
		    {
			    return m_oWindow.Title;
		    }
		    set
		    {
			    m_oWindow.Title = value;
		    }
	    }

	    private static void Maximize()
	    {
		    m_oWindow.Maximize();
	    }

	    private static void Minimize()
	    {
		    m_oWindow.Minimize();
	    }

	    private static void Restore()
	    {
		    m_oWindow.Restore();
	    }

	    private static void Close()
	    {
		    m_oWindow.Close();
	    }

	    private static void Print(string title)
	    {
		    m_oWindow.Print(title);
	    }
	
	    #endregion
        #region Gets Objects

        private IButton Button16
        {
            get{return m_Button16;}
        }
        private ILabel Label8
        {
            get{return m_Label8;}
        }
        #endregion
        #region IScreenLogic Members

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // Changing handlers run before the dictionary is updated, so getScreenTag still
            // returns the old wrapper inside them; Changed handlers run after and see the new one.
            OnScreenTagChanging(varName);
            m_ScreenTags[varName] = tag;
            OnScreenTagChanged(varName);
        }
        public ScriptTagWrapper getScreenTag(string varName)
        {
            ScriptTagWrapper tag;
            // An unknown name leaves tag at null, so callers get null rather than an exception.
            m_ScreenTags.TryGetValue(varName, out tag);
            return tag;
        }
        /// <summary>
        /// Gets the value of a screen tag at definition time. Some screen tags are only available at runtime and will return null when the document has not been opened. 
        /// </summary>
        /// <param name="screenTagExpr">Expression of the screen tag. Ex:#MyEvent</param>
        /// <returns>Returns the tag value if available, otherwise null.</returns>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] strArrParams = { screenTagExpr };
                // Example: "#Pump.Value" splits into ["#Pump", "Value"]; an expression without '.'
                // stays a single element.
                if (screenTagExpr.Contains('.')) strArrParams = screenTagExpr.Split('.');

                // Every '#' is removed before lookup. Only the part after the last '/' of the
                // tag's _Name is kept, so a _Name of "Area/Tank1" gives "Tank1". A missing tag
                // makes ._Name throw, which the catch turns into null.
                string strName = getScreenTag(strArrParams[0].Replace("#",""))._Name.Split('/').Last();

                if (strArrParams.Length > 1)
                {
                    // Re-appends the remaining segments, so "Tank1" plus ["Value"] becomes
                    // "Tank1.Value" before normalization.
                    for (int i = 1; i < strArrParams.Length; i++)
                    {
                        strName += "."+ strArrParams[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(strName);
            }
            catch { }
            // Reached on any exception, including an empty or unknown expression, so failures
            // surface only as null.
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;

        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // Existing entries for the same method and target are removed before adding, so
            // registering one handler twice still leaves a single subscription.
            if (ScreenTagChanging == null)
            {
                this.ScreenTagChanging += handler;
            }
            else
            {
                this.UnregisterOnScreenTagChanging(handler);//O evento e disparado milhares de vezes caso não seja removido anteriormente
                this.ScreenTagChanging += handler;
            }
        }
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    // Matches on method and target rather than delegate identity, and removes
                    // every matching entry. GetInvocationList returns a snapshot, so removing
                    // inside the loop is allowed.
                    if ((d.Method == handler.Method) && (d.Target == handler.Target))
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
        }

        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

        public event ScreenTagChangedHandler ScreenTagChanged;

        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
            {
                this.ScreenTagChanged += handler;
            }
            else
            {
                // Same de-duplication as the changing event: matching method and target entries
                // are removed before the handler is added back once.
                this.UnregisterOnScreenTagChanged(handler);//O evento e disparado milhares de vezes caso não seja removido anteriormente
                this.ScreenTagChanged += handler;
            }
        }
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if ((d.Method == handler.Method) && (d.Target == handler.Target))
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
        }

        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Nulling the static window here affects every other instance of this class, not only this
        /// one.
        /// </summary>
        public void Dispose()
        {
            if(Button16 != null)
			    ((IAbstractGObject)Button16).Dispose();
            if(Label8 != null)
			    ((IAbstractGObject)Label8).Dispose();
            m_oWindow = null;
        }

        #endregion

        public void Button16_MouseUp(ILogicalUnit sender)
        {
            // Opens another screen by its relative path when the button is released.
            PHIFunctionLibrary.Libs.SVGraphics.Open("ScrTemplates\\ScrCreateDrvSiemensTIATpl01");
        }
        /// <summary>
        /// Ignores its tag argument and returns the localized text for the given key from
        /// LanguageRuntime.
        /// </summary>
        public object Func____4a7ceb94_9e31_49cc_9da1_727babfda71a(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
		    return LanguageRuntime.GetValue("Siemens TIA Driver");
	    }

	    /// <summary>
	    /// The empty arrays from this method and the one below mean no tags or screen tags are
	    /// reported for the matching function.
	    /// </summary>
	    public ITagProperty[] GetTags4a7ceb94_9e31_49cc_9da1_727babfda71a()
	    {
		    return new ITagProperty[]{};
	    }

	    public ITagProperty[] GetScreenTags4a7ceb94_9e31_49cc_9da1_727babfda71a()
	    {
		    return new ITagProperty[]{};
	    }
        
        
        
        
        /// <summary>
        /// Same pattern as the function above, for another key; its two companion methods also
        /// return empty arrays.
        /// </summary>
        public object Func____337a9482_d786_4e27_a13b_b4a8784a97f7(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
		    return LanguageRuntime.GetValue("Button");
	    }

	    public ITagProperty[] GetTags337a9482_d786_4e27_a13b_b4a8784a97f7()
	    {
		    return new ITagProperty[]{};
	    }

	    public ITagProperty[] GetScreenTags337a9482_d786_4e27_a13b_b4a8784a97f7()
	    {
		    return new ITagProperty[]{};
	    }
        
        
        
        
        /// <summary>
        /// Same pattern again for a third key, with empty tag and screen tag lists below.
        /// </summary>
        public object Func____dcf53b50_89ba_4d78_97a9_8b455c45f808(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
		    return LanguageRuntime.GetValue("TIA");
	    }

	    public ITagProperty[] GetTagsdcf53b50_89ba_4d78_97a9_8b455c45f808()
	    {
		    return new ITagProperty[]{};
	    }

	    public ITagProperty[] GetScreenTagsdcf53b50_89ba_4d78_97a9_8b455c45f808()
	    {
		    return new ITagProperty[]{};
	    }

        public void Startup(ILogicalUnit sender)
        {
            // Passes the fixed name "Startup" to the shared helper that runs the service client.
            RunServiceClientHelper.RunServiceClient("Startup");

        }
    }
}
